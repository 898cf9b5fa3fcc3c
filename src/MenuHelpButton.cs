using UnityEngine;

/// <summary>
/// Clicking closes the menu, then pushes the help view.
/// </summary>
class MenuHelpButton : GPBehavior
{
	void OnClick()
	{
		Menu.instance.Close();
		ViewManager.Push(typeof(HelpView));
	}
}
