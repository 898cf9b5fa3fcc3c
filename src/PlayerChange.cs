/*
 * Records an item quantity change for an item id, with a flag for whether it was applied.
 */
using UnityEngine;

[System.Serializable]
public class PlayerChange : GPBase 
{
	#region Externally editable fields
	public int id;
	public int quantity;
	public int item;
	public bool applied;
	#endregion
}
