using UnityEngine;

/// <summary>
/// Clicking closes the shared menu instance.
/// </summary>
class MenuCloseButton : GPBehavior
{
	void OnClick()
	{
		Menu.instance.Close();
	}
}
