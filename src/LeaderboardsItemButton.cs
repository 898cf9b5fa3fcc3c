/*
 * Component on a leaderboard row button that carries a player id.
 */
#region Using Statements
using UnityEngine;
#endregion

public class LeaderboardsItemButton : GPBehavior
{
	public int playerId;
	
	void OnClick()
	{
	}
}
