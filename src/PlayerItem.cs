/*
 * Holds how many of an item a player owns, keyed by a guid, with runtime flags for pending changes
 * and deletion. CopyData copies every field including those flags.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerItem : GPBase 
{
	#region Externally editable fields
	public int id;
	public int quantity;
	public int player;
	public int item;
    public string guid;
	#endregion
	
    #region Information we track at runtime
    public bool isDirty;
    public bool isDeleted;
    #endregion

    public void CopyData(PlayerItem source)
    {
        id = source.id;
        quantity = source.quantity;
        player = source.player;
        item = source.item;
        guid = source.guid;
        isDirty = source.isDirty;
        isDeleted = source.isDeleted;
    }

    /// <summary>
    /// Only guid and quantity matter; id, player, item and the runtime flags are ignored.
    /// </summary>
    public bool CompareData(PlayerItem source)
    {
        return (guid == source.guid)
            && (quantity == source.quantity);
    }

	public Player Player
	{
	  get { return player == 0 ? null : PlayerAgent.GetPlayerById(player); }	
	}
	
	public Item Item
	{
		get { return item == 0 ? null : ItemAgent.GetItemById(item); }
	}
}
