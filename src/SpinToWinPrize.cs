/*
 * Weighted spin-to-win prize entry for a level, giving an item id and quantity, with a
 * non-serialized parameter table and an enum of prize actions.
 */
using System.Collections;
using System;

public class SpinToWinPrize : GPBase 
{
	#region Externally editable fields
	public int id;
	public int level;
    public int item;
	public int weight;
    public int quantity;
	#endregion

    #region Internal state
    [System.NonSerialized]
    public System.Collections.Hashtable parameters;
	#endregion
	
	public Item Item
	{
		get { return ItemAgent.GetItemById(item); }
	}

    public bool HasParameter(string parameter_name)
    {
        return (parameters != null) ? parameters.ContainsKey(parameter_name) : false;
    }
    public System.Object GetParameter(string parameter_name)
    {
        // A missing key yields null from the Hashtable, and a null table throws, so check
        // HasParameter first.
        return parameters[parameter_name];
    }

    /// <summary>
    /// Inside this class the name Action means this enum, not System.Action.
    /// </summary>
    public enum Action
    {
        None,
        Item,
        Coin,
        Time
    }
}
