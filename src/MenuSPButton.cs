using UnityEngine;

/// <summary>
/// Clicking closes the menu, then calls GameMode.TransitionToSP.
/// </summary>
class MenuSPButton : GPBehavior
{
	void OnClick()
	{
		Menu.instance.Close();
		GameMode.TransitionToSP();
	}
}
