/*
 * Counts each event with no arguments as one step of progress.
 */
using UnityEngine;

class AchievementTrackerNoArgEvent : AchievementTracker
{
    public override void OnProgress()
    {
        SimpleProgress( 1);
    }
}
