/*
 * Adds the integer carried by each event straight to progress.
 */
using UnityEngine;

class AchievementTrackerIntEvent : AchievementTracker
{
    public override void OnProgress(int progress)
    {
        SimpleProgress( progress);
    }
    
}
