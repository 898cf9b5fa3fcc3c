#region Using Statements
using UnityEngine;

using GameSparksPartial;
using Tool.TransformDebug;
#endregion

public class LeaderboardsItemButton : GPBehavior
{
	public int playerId;
	
	void OnClick()
	{
	}
}
