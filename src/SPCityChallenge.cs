/*
 * Binds a challenge id to a city with the two values that fill its description.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SPCityChallenge : GPBase 
{
	#region Externally editable fields
	public int id;
    public int sp_city;
	public int challenge;
	public int param0;
	public int param1;
	#endregion
}
