using UnityEngine;

/// <summary>
/// Clicking closes the menu, clears GPLocationService.FocusIsExplicit, then calls
/// GameMode.TransitionToMP.
/// </summary>
class MenuMPButton : GPBehavior
{
	void OnClick()
	{
		Menu.instance.Close();
		GPLocationService.FocusIsExplicit = false;
		GameMode.TransitionToMP();
	}
}
