/*
 * Lists the element names of the main screen, with the menu listed last.
 */
using UnityEngine;

class MainView : View
{
  public static string[] view =
  {
    "Asphalt Background Element",
    "Main Element",
    "Menu",
  };	
}
