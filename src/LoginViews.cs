/*
 * Holds the element lists of the login, register, forgot-password and forgot-success screens as
 * plain classes. LoginViewButton pushes the first three, and ForgotForm replaces its screen with
 * the fourth. Each list has a back button, and the success screen reuses the forgot-password title
 * element.
 */
using UnityEngine;

class LoginFormView
{
  public static string[] view =
  {
    "Asphalt Background Element",
    "Top Border Element",
    "Menu",
    "Login Title Element",
    "Bottom Border Element",
    "Login Form Elements",
    "Back Button Element"
  };
}

class RegisterFormView
{
  public static string[] view =
  {
    "Asphalt Background Element",
    "Top Border Element",
    "Menu",
    "Register Form Title Element",
    "Bottom Border Element",
    "Register Form Elements",
    "Back Button Element"
  };
}

class ForgotFormView
{
  public static string[] view =
  {
    "Asphalt Background Element",
    "Top Border Element",
    "Menu",
    "Forgot Form Title Element",
    "Bottom Border Element",
    "Forgot Form Elements",
    "Back Button Element"
  };
}

class ForgotSuccessView
{
  public static string[] view =
  {
    "Asphalt Background Element",
    "Top Border Element",
    "Menu",
    "Forgot Form Title Element",
    "Bottom Border Element",
    "Forgot Success Elements",
    "Back Button Element"
  };
}
