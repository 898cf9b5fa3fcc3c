/*
 * Lists the elements of the optional login screen: LoginView's list plus a back button.
 */
using UnityEngine;

class VoluntaryLoginView : View
{
  public static string[] view =
  {
    "Asphalt Background Element",
    "Top Border Element",
    "Menu",
    "Login Title Element",
    "Bottom Border Element",
    "Login Elements",
    "Back Button Element"
  };	
}
