/*
 * Pushes the login form, register form or forgot-password form screen, chosen by the enum value in
 * the button's public field.
 */
using UnityEngine;

public class LoginViewButton : GPBehavior
{
	public enum Buttons
	{
		Login,
		Register,
    Forgot
	}
	
	public Buttons button;
	
	void OnClick()
	{
		System.Type next;
		switch (this.button)
		{
		case Buttons.Login: 
			next = typeof(LoginFormView); 
			break;
		case Buttons.Register: 
			next = typeof(RegisterFormView); 
			break;
		case Buttons.Forgot: 
			next = typeof(ForgotFormView);
			break;
		default:
			next = null;
			break;
		}
		
		ViewManager.Push(next, false, null, null);
	}
}
