#region Using Statements
using UnityEngine;
#endregion

public class LeaderboardsFilterSubButton : GPBehavior
{
	public LeaderboardsGroup group;
	
	// Finds the leaderboards filter sub button with the same group as LeaderboardsLogic and "clicks" it
	void Start()
	{
		// The button matching the current group clicks itself at start. This closes the group and
		// requests data.
		if( LeaderboardsLogic.CurrentGroup == group ) OnClick();
	}
	
	void OnClick()
	{
		LeaderboardsFilterButton.instance.Close();
		
		// When offline, a popup is shown and nothing is requested.
		if( !Broker.NetConnectionOn )
		{
			GenericPopup.Show( "OFFLINE", "This feature requires a data connection." );
			return;
		}
		
		LeaderboardsLogic.OnGroupButtonClicked( group );
	}
}
