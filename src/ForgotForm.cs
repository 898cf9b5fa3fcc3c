/*
 * Runs the password-reset request screen. Awake subscribes two web-result handlers and OnDestroy
 * removes them, so they last as long as the form does. A click checks the email format, locks the
 * button behind the wait indicator and submits the reset request. A "forgotEmailSent" result
 * replaces the screen with ForgotSuccessView, while an "error" result shows a popup; both end the
 * wait state.
 */
using System;
using System.Collections;
using UnityEngine;

public class ForgotForm : GPBehavior
{
  public UIInput emailInput;
  
  void Awake()
  {
    WebAgent.HandleWebResults("forgotEmailSent", ForgotEmailSentHandler, false);
    WebAgent.HandleWebResults("error", OnError, true);
  }
  
  void OnDestroy()
  {
    WebAgent.UnHandleWebResults("forgotEmailSent", ForgotEmailSentHandler);
    WebAgent.UnHandleWebResults("error", OnError);
  }
  
  void ForgotEmailSentHandler(object json, ref bool interrupt)
  {
    ViewManager.Replace(typeof(ForgotSuccessView), null, false, null,
                        ViewManager.Intent.Forward);
    ShowWait(false);
  }
  
  void OnError(object response, ref bool interrupt)
  {
    string error = response as string;
    if (error.StartsWith("[SERVER]"))
    {
      // Strips the marker so only the server's text shows, e.g. "[SERVER]Unknown email" becomes
      // "Unknown email".
      error = error.Substring("[SERVER]".Length);
      GenericPopup.Show("Try Again", error);
    }
    else
    {
      GenericPopup.Show("OFFLINE", "This feature requires a data connection.");
    }
    ShowWait(false);
    interrupt = true;
  }
  
  void ShowWait(bool show)
  {
    // Disables this object's own button while waiting, so a second click can't submit another
    // request.
    gameObject.GetComponent<UIButton>().isEnabled = !show;
    if (show)
      WaitIndicator.On();
    else
      WaitIndicator.Off();
  }
  
  void OnClick()
  {
    if (!ValidateEmail.validateEmailAddress(emailInput.label.text))
    {
      GenericPopup.Show("Email", "Email is not formatted correctly.");
      return;
    }
    Hashtable body = new Hashtable();
    body["email"] = emailInput.label.text;
    
    // Waiting starts only after the address passed the check; a rejected address leaves the button
    // enabled.
    ShowWait(true);
    WebRequest request = new WebRequest("profile/resetpassword", body);
    request.Submit(false);
  }
}
