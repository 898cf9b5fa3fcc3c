/// <summary>
/// Element lists for the court search screen. view is the shared base of seven elements.
/// countryView, stateView and cityView each add one list element between Court Search Element and
/// Back Button Element. CourtSearchLogic swaps among these three as the level changes.
/// </summary>
internal class CourtSearchView : View {
   public static string[] view = new string[] {
      "Asphalt Background Element",
      "Top Border Element",
      "Menu",
      "MP Map Title Element",
      "Bottom Border Element",
      "Court Search Element",
      "Back Button Element"
   };
   public static string[] countryView = new string[] {
      "Asphalt Background Element",
      "Top Border Element",
      "Menu",
      "MP Map Title Element",
      "Bottom Border Element",
      "Court Search Element",
      "Court Search Country Element",
      "Back Button Element"
   };
   public static string[] stateView = new string[] {
      "Asphalt Background Element",
      "Top Border Element",
      "Menu",
      "MP Map Title Element",
      "Bottom Border Element",
      "Court Search Element",
      "Court Search State Element",
      "Back Button Element"
   };
   public static string[] cityView = new string[] {
      "Asphalt Background Element",
      "Top Border Element",
      "Menu",
      "MP Map Title Element",
      "Bottom Border Element",
      "Court Search Element",
      "Court Search City Element",
      "Back Button Element"
   };
   public CourtSearchView() {}
}
