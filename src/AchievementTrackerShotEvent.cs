/*
 * Counts shots one at a time, optionally only shots with balls whose item code name equals the
 * "ballCode" extra parameter.
 */
using UnityEngine;

class AchievementTrackerShotEvent : AchievementTracker
{
	    public override void OnProgress(Ball ball, TargetTag targetTag)
    {
	// The target tag is not checked here; the target was already chosen by the Messenger event
	// this tracker was subscribed to.
	if( achievement.HasExtraParam("ballCode"))
	{
            Item item = ball.spec.item;
            if( item.code_name== (string)achievement.extra_params["ballCode"])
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
