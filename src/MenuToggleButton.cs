using UnityEngine;

/// <summary>
/// Clicking opens the shared menu if it is closed and closes it if it is open.
/// </summary>
class MenuToggleButton : GPBehavior
{
	void OnClick()
	{
		Menu.instance.Toggle();
	}
}
