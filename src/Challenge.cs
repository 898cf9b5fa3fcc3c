/*
 * Defines a challenge template: its type, target, allowed level range, and two parameters plus a
 * coin reward, each stored as an integer base with a float per-level increment. The cumulative and
 * for_sp_city flags qualify how it applies.
 */
using System.Collections;

public class Challenge : GPBase 
{
    #region Externally editable fields
    public int id;
    public string icon;
    public string description;
	public Type challenge_type;
    public TargetTag target_tag;
    public int min_level;
    public int max_level;
    public int param0_base;
    public float param0_level_increment;
    public int param1_base;
    public float param1_level_increment;
    public int coins_base;
    public float coins_level_increment;
    public bool cumulative;
    public bool for_sp_city;
    #endregion

    #region Internal state
    [System.NonSerialized]
    public System.Collections.Hashtable extra_params;
    #endregion

    public bool HasExtraParam(string parameter)
    {
        // extra_params is not serialized and may be null; then every parameter reports as absent.
        return extra_params != null ? extra_params.ContainsKey(parameter) : false;
    }

    public enum Type
	{
        ShotMade,
        TargetHit,
        ClockExpired,
        ClockMovedUp,
        PowerUpUsed,
        PowerDownUsed,
        SpinTokenEarned,
        PowerUpWon,
        TimeElapsed,
        BecameKing,
        CoinEarned,
        AllStarStreak,
        CityUnlocked,
        CoinWon,
        PrizeWon,
        PointsMade,
        None
    }
}
