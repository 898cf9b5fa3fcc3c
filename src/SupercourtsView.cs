/*
 * Names, in order, the elements of the super-courts screen, from background and borders to the
 * list and back button.
 */
using UnityEngine;

internal class SupercourtsView : View {
   public SupercourtsView() {}
   
   public static string[] view = new string[] {
      "Asphalt Background Element",
      "Top Border Element",
      "Menu",
      "Supercourts Title Element",
      "Bottom Border Element",
      "Supercourts Element",
      "Back Button Element"
   };
}
