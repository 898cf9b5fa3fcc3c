/*
 * Clicking opens the login flow for the context set on this component, which is Options unless it
 * is changed in the inspector.
 */
using UnityEngine;

class LoginButton : GPBehavior
{
	public LoginLogic.Context context = LoginLogic.Context.Options;
	
	void OnClick()
	{
		LoginLogic.ShowLogin(context);
	}
}
