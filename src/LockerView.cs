/*
 * Lists the element names of the locker screen, with profile data placed after the bottom border.
 */
using UnityEngine;

class LockerView : View
{
  public static string[] view =
  {
    "Asphalt Background Element",
    "Top Border Element",
    "Menu",
    "Locker Title Element",
    "Bottom Border Element",
    "Profile Data Element",
    "Locker Element",
    "Back Button Element"
  };	
}
