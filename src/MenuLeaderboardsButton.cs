using UnityEngine;

/// <summary>
/// Clicking closes the menu; with no connection it shows an offline popup instead of pushing the
/// leaderboards view.
/// </summary>
class MenuLeaderboardsButton : GPBehavior
{
	void OnClick()
	{
		Menu.instance.Close();

		if (!Broker.NetConnectionOn)
		{
			GenericPopup.Show("OFFLINE", "This feature requires a data connection.");
			return;
		}

		ViewManager.Push(typeof(LeaderboardsView));
	}
}
