/*
 * Tracks one player's progress on a challenge instance created for a division, level and optional
 * city, with its own parameter values, coin reward and guid. CopyData copies every field,
 * including the runtime flags; CompareData decides whether two trackers hold the same state.
 */
using UnityEngine;

[System.Serializable]
public class ChallengeProgressTracker : GPBase
{
    #region Externally editable fields
    public int id;
    public int challenge;
    public int sp_division;
    public int level;
    public int sp_city;
    public int progress;
    public int param0;
    public int param1;
    public int coins;
    public string guid;
    #endregion

    #region Information we track at runtime
    public bool isDirty;
    public bool isCompleted;
    #endregion
    public void CopyData(ChallengeProgressTracker source)
    {
        id = source.id;
        challenge = source.challenge;
        sp_division = source.sp_division;
        level = source.level;
        sp_city = source.sp_city;
        progress = source.progress;
        param0 = source.param0;
        param1 = source.param1;
        coins = source.coins;
        guid = source.guid;
        isDirty = source.isDirty;
        isCompleted = source.isCompleted;
    }

    public bool CompareData(ChallengeProgressTracker source)
    {
        // Matches on guid rather than id and ignores params, coins and isDirty: two trackers are
        // equal when guid, progress and completion all agree.
        return (guid == source.guid)
            && (progress == source.progress)
            && (isCompleted == source.isCompleted);
    }

    #region Model links

    public Challenge Challenge
    {
        get { return ChallengeAgent.GetChallengeById(challenge); }
    }

    public bool IsCumulative
    {
        // Looks the challenge up by id each time, so cumulative comes from the definition, not the
        // tracker.
        get { return ChallengeAgent.GetChallengeById(challenge).cumulative; }
    }

    public SPCity SPCity
    {
        get
        {
            // Zero means no city, so null is returned without a lookup.
            return sp_city == 0 ? null : SPCityAgent.GetSPCityById(sp_city);
        }
    }
    #endregion

}
