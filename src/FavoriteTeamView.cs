/// <summary>
/// Element lists for the favorite team screen. The tutorial variant leaves out the Menu and Back
/// Button elements and, unlike FavoriteTeamView, does not derive from View.
/// </summary>
internal class FavoriteTeamView : View {
   public static string[] view = new string[] {
      "Asphalt Background Element",
      "Top Border Element",
      "Menu",
      "Favorite Team Title Element",
      "Bottom Border Element",
      "Favorite Team Element",
      "Back Button Element"
   };
   public FavoriteTeamView() {}
}
internal class TutorialFavoriteTeamView {
   public static string[] view = new string[] {
      "Asphalt Background Element",
      "Top Border Element",
      "Favorite Team Title Element",
      "Bottom Border Element",
      "Favorite Team Element"
   };
   public TutorialFavoriteTeamView() {}
}
