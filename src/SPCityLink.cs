/*
 * Connects source and destination city ids, with two map adjustment vectors defaulting to zero.
 */
using UnityEngine;

public class SPCityLink : GPBase 
{
	#region Externally editable fields
	public int id;
	public int source_city;
	public int destination_city;
    public Vector2 map_adjustment_p1 = Vector2.zero;
    public Vector2 map_adjustment_p2 = Vector2.zero;
	#endregion
}
