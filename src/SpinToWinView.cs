/*
 * Holds a one-entry list of element names for the spin-to-win view.
 */
using UnityEngine;

internal class SpinToWinView : View {
   public SpinToWinView() {}

   public static string[] view = new string[] {
      "Spin To Win Element"
   };
}
