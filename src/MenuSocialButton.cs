using UnityEngine;

/// <summary>
/// Clicking closes the menu, then pushes the social view.
/// </summary>
class MenuSocialButton : GPBehavior
{
	void OnClick()
	{
		Menu.instance.Close();
		ViewManager.Push(typeof(SocialView));
	}
}
