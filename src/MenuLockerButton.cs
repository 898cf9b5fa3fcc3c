using UnityEngine;

/// <summary>
/// Clicking closes the menu, then pushes the locker view.
/// </summary>
class MenuLockerButton : GPBehavior
{
	void OnClick()
	{
		Menu.instance.Close();
		ViewManager.Push(typeof(LockerView));
	}
}
