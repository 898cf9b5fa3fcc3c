/*
 * Defines an item with names, description, priority, coin and cash costs and a type, plus a
 * non-serialized parameter table read through the helper methods.
 */
using UnityEngine;
using System.Collections;

public class Item : GPBase 
{
	#region Externally editable fields
	public int id;
	public string display_name;
	public string code_name;
	public string description;
	public int priority;
	public int cost_coins;
	public int cost_cash;
	public Type type;
	#endregion
	
	#region Internal state
	[System.NonSerialized]
	public System.Collections.Hashtable parameters;
	#endregion

    #region Helper methods
    public bool HasParameter(string parameter_name)
    {
        // False when the table is null or lacks the key.
        return parameters != null && parameters.ContainsKey(parameter_name);
    }
    public System.Object GetParameter(string parameter_name)
    {
        // A missing key yields null from the Hashtable, and a null table throws, so check
        // HasParameter first.
        return parameters[parameter_name];
    }
    #endregion

    public enum Type
	{
		CommonBall,
		PowerUpBall,
		PowerDownBall,
        GameChanger,
		Custom,
        SpinToWin
	}
}
