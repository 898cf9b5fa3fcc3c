/*
 * Lists the element names of the locker category screen, like LockerView's but with the LockerSub
 * title and content elements.
 */
using UnityEngine;

class LockerSubView : View
{
  public static string[] view =
  {
    "Asphalt Background Element",
    "Top Border Element",
    "Menu",
    "Profile Data Element",
    "LockerSub Title Element",
    "Bottom Border Element",
    "LockerSub Element",
    "Back Button Element"
  };	
}
