using UnityEngine;

/// <summary>
/// Clicking closes the menu, then pushes the options view.
/// </summary>
class MenuOptionsButton : GPBehavior
{
	void OnClick()
	{
		Menu.instance.Close();
		ViewManager.Push(typeof(OptionsView));
	}
}
