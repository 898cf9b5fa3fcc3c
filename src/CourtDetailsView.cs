/// <summary>
/// Element names composing the court details screen.
/// </summary>
internal class CourtDetailsView : View {
   public static string[] view = new string[] {
      "Jumbotron Element",
      "Court Details Element"
   };
   public CourtDetailsView() {}
}
