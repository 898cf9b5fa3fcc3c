/*
 * Runs the registration screen. Awake subscribes "registered" and "error" handlers, OnDestroy
 * removes them, and Start titles the screen. A click checks the email, the password length and the
 * nickname length in that order, stopping at the first failure with a popup. It then locks the
 * button and submits the request. Success ends waiting and leaves the login flow, and an error
 * shows a popup.
 */
using System;
using System.Collections;
using UnityEngine;

public class RegisterForm : GPBehavior
{
  public UIInput emailInput;
  public UIInput passwordInput;
  public UIInput nameInput;
	
  public GameObject registerButton;
  public GameObject backButton;
  
  void Awake()
  {
    WebAgent.HandleWebResults("registered", RegisteredHandler, false);
    WebAgent.HandleWebResults("error", OnError, true);
  }
  
  void Start()
  {
    Title.Text = "REGISTER";
  }
  
  void OnDestroy()
  {
    WebAgent.UnHandleWebResults("registered", RegisteredHandler);
    WebAgent.UnHandleWebResults("error", OnError);
  }
  
  void RegisteredHandler(object json, ref bool interrupt)
  {
    ShowWait(false);
    LoginLogic.LeaveFlow();
  }
  
  void OnError(object response, ref bool interrupt)
  {
    string error = response as string;
    if (error.StartsWith("[SERVER]"))
    {
      // Removes the marker, e.g. "[SERVER]Nickname taken" shows as "Nickname taken".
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
    gameObject.GetComponent<UIButton>().isEnabled = !show;
    if (show)
      WaitIndicator.On();
    else
      WaitIndicator.Off();
  }
  
  void OnClick()
  {
    // Unlike the login and forgot forms, this reads the inputs' text rather than their label text.
    if (!ValidateEmail.validateEmailAddress(emailInput.text))
    {
      GenericPopup.Show("Email", "Email is not formatted correctly.");
      return;
    }
    // Lengths are counted in characters: "abcde" fails with 5 and "abcdef" passes; a nickname
    // needs 3, so "ab" fails.
    if (passwordInput.text.Length < 6)
    {
      GenericPopup.Show("Password", 
                        "Password must be at least 6 characters.");
      return;
    }
    if (nameInput.text.Length < 3)
    {
      GenericPopup.Show("Nickname", 
                        "Nickname must be at least 3 characters.");
      return;
    }
    Hashtable body = new Hashtable();
    body["email"] = emailInput.text;
    body["password"] = passwordInput.text;
    body["nickname"] = nameInput.text;
    body["preventDuplicate"] = true;
    
    ShowWait(true);
    WebRequest request = new WebRequest("user/useraccount/register", body);
    request.Submit(false);
  }
}
