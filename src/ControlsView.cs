/// <summary>
/// Names the elements that make up the controls screen: asphalt background, borders, menu, title,
/// controls and back button.
/// </summary>
internal class ControlsView : View {
   public static string[] view = new string[] {
      "Asphalt Background Element",
      "Top Border Element",
      "Menu",
      "Controls Title Element",
      "Bottom Border Element",
      "Controls Element",
      "Back Button Element"
   };
   public ControlsView() {}
}
