/*
 * Holds one achievement definition: its text, hidden flag, the event type and target it counts,
 * two parameters, coin reward and an optional city. Unlock state is not stored here; IsUnlocked
 * looks it up by id on every read, and the city link is resolved the same way.
 */
using UnityEngine;
using System.Collections;

public class Achievement : GPBase 
{
	#region Externally editable fields
	public int id;
	public string name;
    public string pretty_name;
    public string descriptions;
    public bool hidden;
    public Type achievement_type;
    public TargetTag target_tag;
	public string trophy_type;
	public string icon;
    public int sp_city;
    public int param0;
    public int param1;
    public bool cumulative;
    public int list_order;
    public int coins;
	#endregion
		
	#region Internal state
	[System.NonSerialized]
	public System.Collections.Hashtable extra_params;
	#endregion
	
	public bool HasExtraParam(string parameter)
	{
		// extra_params is not serialized and may be null, in which case every parameter reports as
		// absent.
		return extra_params != null ? extra_params.ContainsKey(parameter) : false;
	}
	
    public bool IsUnlocked 
    {
        get 
        { 
            // True exactly when an unlock event has been recorded under this achievement's id.
            return AchievementUnlockedEventAgent.AchievementUnlockedEvents.ContainsKey(id);
        }
    }

    public SPCity SPCity
    {
        get 
        {
            // Zero means no linked city, so the lookup is skipped and null is returned.
            return sp_city == 0 ? null : SPCityAgent.GetSPCityById(sp_city);
        }
    }

	public enum Type
	{
        ShotMade,
        TargetHit,
        PowerUpUsed,
        SpinTokenEarned,
        TimeElapsed,
        BecameKing,
        AllStarStreak,
        CityUnlocked,
        CoinWon,
        PointsMade,
        ServerGenerated,
		None
	}
}
