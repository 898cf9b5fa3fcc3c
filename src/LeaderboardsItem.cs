/*
 * Labels for one leaderboard row. SetSelected tints the row button's sliced sprite, which
 * LeaderboardsTable uses to mark the local player's row.
 */
#region Using Statements
using UnityEngine;
#endregion

public class LeaderboardsItem : GPBehavior
{
	public UILabel	 			  rank;
	public UILabel				  playerName;
	public UILabel 				  kingdom;
	public UILabel			      highScore;
	public LeaderboardsItemButton button;
	
	public Color unselectedColor = Color.white;
	public Color selectedColor = Color.white;
	
	public void SetSelected( bool selected )
	{
		button.GetComponent<UISlicedSprite>().color = selected ? selectedColor : unselectedColor;
	}
}
