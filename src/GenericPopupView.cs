/// <summary>
/// Element names for the generic popup view: the popup over a bottom border.
/// </summary>
internal class GenericPopupView : View {
   public static string[] view = new string[] {
      "Bottom Border Element",
      "Generic Popup Element"
   };
   public GenericPopupView() {}
}
