/*
 * Counts balls one at a time, optionally only balls whose item code name equals the achievement's
 * "ballCode" extra parameter.
 */
using UnityEngine;

class AchievementTrackerBallEvent : AchievementTracker
{
    public override void OnProgress(Ball ball)
    {
        // With no "ballCode" parameter every ball counts, so each event adds 1.
        if (achievement.HasExtraParam("ballCode"))
        {
            Item item = ball.spec.item;
            if (item.code_name == (string)achievement.extra_params["ballCode"])
            {
                SimpleProgress(1);
            }
        }
        else
        {
            SimpleProgress(1);
        }
    }
}
