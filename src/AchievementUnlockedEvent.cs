/*
 * Records that an achievement was unlocked, with non-serialized dirty and submitted fields tracked
 * at runtime.
 */
using System;

[System.Serializable]
public class AchievementUnlockedEvent : GPBase
{
    #region Externally editable fields
    public int id;
    public int achievement_id;
    public int received;
    #endregion

    #region Information we track at runtime
    [System.NonSerialized]
    public bool dirty = false;
    [System.NonSerialized]
    public int submitted = 0;
    #endregion

    public void CopyData(AchievementUnlockedEvent source)
    {
        id = source.id;
        achievement_id = source.achievement_id;
        received = source.received;
        // Copying clears dirty instead of taking the source's flag, and submitted is left
        // unchanged.
        dirty = false;
    }
}
