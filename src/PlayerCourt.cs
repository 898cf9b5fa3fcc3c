/*
 * Links a player and a court with a score; either link returns null when its id is zero, otherwise
 * it is looked up on each read.
 */
using UnityEngine;

public class PlayerCourt : GPBase 
{
	#region Externally editable fields
	public int id;
	public int score;
	public int player;
	public int court;
	#endregion
	
	public Player Player
	{
	  get { return player == 0 ? null : PlayerAgent.GetPlayerById(player); }	
	}
	
	public Court Court
	{
		get { return court == 0 ? null : CourtAgent.GetCourtById(court); }
	}
}
