/*
 * Runs the email-and-password login screen. Awake subscribes "loggedIn" and "error" handlers and
 * OnDestroy removes them. A click checks the email format, disables the forgot and login buttons
 * behind the wait indicator and submits the login request. Success clears the player's
 * achievements and challenges, ends waiting and leaves the login flow through LoginLogic; an error
 * shows a popup and ends waiting.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoginForm : GPBehavior
{
  public UIInput emailInput;
  public UIInput passwordInput;
	
  public GameObject backButton;
  public GameObject forgotButton;
  public GameObject loginButton;
  
  void Awake()
  {
    WebAgent.HandleWebResults("loggedIn", LoggedInResultHandler, false);
    WebAgent.HandleWebResults("error", OnError, true);
  }
  
  void OnDestroy()
  {
    WebAgent.UnHandleWebResults("loggedIn", LoggedInResultHandler);
    WebAgent.UnHandleWebResults("error", OnError);
  }
  
  void LoggedInResultHandler(object json, ref bool interrupt)
  {
    PlayerAgent.ClearAchievementsAndChallenges();
    ShowWait(false);
    LoginLogic.LeaveFlow ();
  }
  
  void OnError(object response, ref bool interrupt)
  {
    string error = response as string;
    if (error.StartsWith("[SERVER]"))
    {
      // Drops the "[SERVER]" marker, e.g. "[SERVER]Wrong password" shows as "Wrong password".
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
    // Both the forgot button and this login button are locked, so neither a second login nor the
    // forgot screen can start while a request is pending.
    forgotButton.GetComponent<UIButton>().isEnabled = !show;
    gameObject.GetComponent<UIButton>().isEnabled = !show;
    if (show)
      WaitIndicator.On();
    else
      WaitIndicator.Off();
  }
  
  void OnClick()
  {
    // Only the email format is checked here; the password goes to the server as typed, even when
    // empty.
    if (!ValidateEmail.validateEmailAddress(emailInput.label.text))
    {
      GenericPopup.Show("Email", "Email is not formatted correctly.");
      return;
    }
    Hashtable body = new Hashtable();
    body["email"] = emailInput.label.text;
    body["password"] = passwordInput.label.text;
    
    ShowWait(true);
    WebRequest request = new WebRequest("user/useraccount/login", body);
    request.Submit(false);
  }
}
