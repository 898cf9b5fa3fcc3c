/*
 * Holds a player's profile, social flags and leaderboard figures, with an isDirty flag. Team links
 * resolve from stored ids, and coins has no field of its own but is read and written as an item
 * quantity.
 */
using System;
using UnityEngine;


[System.Serializable]
public class Player : GPBase 
{
	#region Externally editable fields
	public int id;
	public string player_name;
	public int cash;
	public int high_score;
	public int kingdom_size;
	public int favorite_team;
	public int original_favorite_team;
	public string facebook_id;
	public bool use_facebook_image;
	public bool auto_accept_invites;
	public bool registered;
    public bool is_friend;
    public bool is_blocked;
    public bool invite_pending;
    public int lbRank;
    public int lbKingdomSize;
    public int lbHighScore;
	#endregion
    
    #region Information we track at runtime
    public bool isDirty;
    #endregion

    /// <summary>
    /// Compares identity, name, coins, cash, scores, teams and settings; leaderboard values,
    /// is_friend, is_blocked, invite_pending and isDirty are ignored.
    /// </summary>
    public bool CompareData(Player source)
    {
        return (id == source.id)
            && (player_name == source.player_name)
            && (coins == source.coins)
            && (cash == source.cash)
            && (high_score == source.high_score)
            && (kingdom_size == source.kingdom_size)
            && (favorite_team == source.favorite_team)
            && (original_favorite_team == source.original_favorite_team)
            && (facebook_id == source.facebook_id)
            && (use_facebook_image == source.use_facebook_image)
            && (auto_accept_invites == source.auto_accept_invites)
            && (registered == source.registered);
    }

    #region Model Links
    
	public Team FavoriteTeam
	{
		get { return favorite_team == 0 ? null : TeamAgent.GetTeamById(favorite_team); }
        // The setter dereferences value, so a null team cannot be assigned through it, unlike the
        // getter's null for id 0.
        set { favorite_team = value.id; }
	}
	
	public Team OriginalFavoriteTeam
	{
		get { return original_favorite_team == 0 ? null : TeamAgent.GetTeamById(original_favorite_team); }
	}
	
	/// <summary>
	/// Both accessors find the item whose code name is "coin" and read or write its quantity
	/// through PlayerItemAgent; no player id takes part in the call.
	/// </summary>
	public int coins
	{
		get 
        { 
            var coinItem = ItemAgent.FindItemByCodeName("coin");
            return PlayerItemAgent.GetPlayerItemQuantity(coinItem.id);
        }
        set 
        {
            var coinItem = ItemAgent.FindItemByCodeName("coin");
            PlayerItemAgent.SetQuantity(coinItem.id, value);
        }
	}
    #endregion
}
