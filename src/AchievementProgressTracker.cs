/*
 * Tracks progress on one achievement, referenced by id, with runtime dirty and completed flags.
 * CopyData copies every field, flags included, while CompareData checks only the fields that mark
 * a real change.
 */
using UnityEngine;

[System.Serializable]
public class AchievementProgressTracker : GPBase
{
    #region Externally editable fields
    public int id;
    public int achievement_id;
    public int progress;
    #endregion

    #region Information we track at runtime
    public bool isDirty;
    public bool isCompleted;
    #endregion

    public void CopyData(AchievementProgressTracker source)
    {
        id = source.id;
        achievement_id = source.achievement_id;
        progress = source.progress;
        isDirty = source.isDirty;
        isCompleted = source.isCompleted;
    }

    /// <summary>
    /// id and isDirty are ignored, so a tracker differing only in those still matches.
    /// </summary>
    public bool CompareData(AchievementProgressTracker source)
    {
        return (achievement_id == source.achievement_id)
            && (progress == source.progress)
            && (isCompleted == source.isCompleted);
    }

    #region Model links

    public Achievement Achievement
    {
        get { return AchievementAgent.GetAchievementById(achievement_id); }
    }

    public int[] GetParam01()
    {
        // Each read of Achievement repeats the lookup by achievement_id; both values come from the
        // definition, not the tracker.
        return new int[] { Achievement.param0, Achievement.param1 };
    }

    public bool IsCumulative
    {
        get { return Achievement.cumulative; }
    }
    #endregion
}
