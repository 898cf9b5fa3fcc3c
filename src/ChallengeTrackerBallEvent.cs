/*
 * Counts one per ball event, or only balls whose item code_name matches the challenge's ballCode
 * parameter.
 */
using UnityEngine;

internal class ChallengeTrackerBallEvent : ChallengeTracker
{
	public override void OnProgress(Ball ball)
	{
		if (this.challengeObj.HasExtraParam("ballCode"))
		{
			if (ball.spec.item.code_name == (string)this.challengeObj.extra_params["ballCode"])
			{
				this.SimpleProgress(1);
			}
		}
		else
		{
			this.SimpleProgress(1);
		}
	}
}
