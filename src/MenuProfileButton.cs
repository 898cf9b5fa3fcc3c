using UnityEngine;

/// <summary>
/// Clicking closes the menu, then pushes the profile view.
/// </summary>
class MenuProfileButton : GPBehavior
{
	void OnClick()
	{
		Menu.instance.Close();
		ViewManager.Push(typeof(ProfileView));
	}
}
