/*
 * Lists the element names of the multiplayer map screen, without any background.
 */
using UnityEngine;

class MPMapView : View
{
  public static string[] view =
  {
    "Top Border Element",
    "Menu",
    "MP Map Title Element",
    "Zoom Buttons Element",  
    "Courts Filter Buttons Element"
  };	
}
