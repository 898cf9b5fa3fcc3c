/*
 * On click, opens the profile subview chosen by its filter. For views that need the web, a
 * blocking alert or a missing connection shows a popup instead.
 */
using UnityEngine;

public class ProfileViewButton
	: GPBehavior
{
	public ProfileView.Buttons filter;

	void OnClick()
	{
		if (ProfileView.ViewRequiresWeb(filter))
		{
			Alert alert = AlertAgent.alert;
			// A blocking alert is checked before the offline state, so its message takes
			// precedence.
			if (alert != null && alert.blocking)
			{
				GenericPopup.Show(alert.title, alert.text);
				return;
			}

			if (!Broker.NetConnectionOn)
			{
				GenericPopup.Show("OFFLINE", "This feature requires a data connection.");
				return;
			}
		}

		var query = ProfileView.SelectView(filter);
		ViewManager.Push(query);
	}
}
