/*
 * Weighted loot entry for a level; Item resolves its item id on every read.
 */
using UnityEngine;

public class BallSelectorLoot : GPBase 
{
	#region Externally editable fields
	public int id;
	public int level;
    public int item;
	public int weight;
	#endregion

	public Item Item
	{
		get { return ItemAgent.GetItemById(item); }
	}
}
