/*
 * Leaves the login flow, running a pending onLeaveFlow callback or else popping views by the login
 * tag.
 */
using UnityEngine;

class LoginLaterButton : GPBehavior
{
	void OnClick()
	{
		LoginLogic.LeaveFlow();
	}
}
