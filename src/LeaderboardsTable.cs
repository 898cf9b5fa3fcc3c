/*
 * Builds leaderboard rows from LeaderboardsAgent.leaderIds, or shows the group's empty message,
 * and highlights the local player's row.
 */
#region Using Statements
using UnityEngine;

#endregion

public class LeaderboardsTable : GPBehavior
{
	public UILabel noLeadersLabel;
	
	public UITable table;
	public GameObject leaderboardsItemPrefab;
	
	void Start()
	{
		GameObject table = this.table.gameObject;
		
		int[] leaderIds = LeaderboardsAgent.leaderIds;
		int playerId = PlayerAgent.LocalPlayer.id;
		// Null means no list has arrived yet, so nothing is built and the label is hidden; an
		// empty array shows the group's message instead.
		if( leaderIds == null )
		{
			noLeadersLabel.enabled = false;
		}
		else if( leaderIds.Length == 0 )
		{
			noLeadersLabel.text = LeaderboardsLogic.GetNoLeadersText().ToUpper();
			noLeadersLabel.enabled = true;
		}
		else
		{
			noLeadersLabel.enabled = false;
		
			bool isSelf;
			for( int i = 0; i < leaderIds.Length; ++i )
			{
				Player p = PlayerAgent.GetPlayerById( leaderIds[i] );
				isSelf = p.id == playerId;
				
				GameObject go = NGUITools.AddChild( table, leaderboardsItemPrefab );
				// Rows are named by index: "0", "1" and so on.
				go.name = i.ToString();
				LeaderboardsItem item = go.GetComponent<LeaderboardsItem>();

				// Ranks above 999 show blank; for example, 1000 shows nothing.
				item.rank.text = p.lbRank <= 999 ? p.lbRank.ToString() : string.Empty;
				item.playerName.text = p.player_name.ToUpper();
				item.kingdom.text = p.lbKingdomSize.ToString();
				item.highScore.text = p.lbHighScore.ToString();
				
				item.SetSelected( isSelf );
			}
			this.table.Reposition();
		}
	}
}
