/*
 * Adds prize counts to progress, or, with a "fail" extra parameter, completes only when an event
 * reports zero prizes.
 */
using UnityEngine;

class AchievementTrackerPrizeWon : AchievementTrackerIntEvent
{
    public override void OnProgress(int count)
    {
        if (!achievement.HasExtraParam("fail"))
        {
            SimpleProgress(count);
        }
        else if (count == 0)
        {
            Completed();
        }
    }
}
