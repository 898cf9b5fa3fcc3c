/*
 * Lists the element names of the forced login screen, which has no back button.
 */
using UnityEngine;

class LoginView : View
{
  public static string[] view =
  {
    "Asphalt Background Element",
    "Top Border Element",
    "Menu",
    "Login Title Element",
    "Bottom Border Element",
    "Login Elements",
  };	
}
