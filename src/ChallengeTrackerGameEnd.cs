/*
 * Completes if the shot clock's elapsed whole seconds exceed param0.
 */
using UnityEngine;

internal class ChallengeTrackerGameEnd : ChallengeTracker
{
	public override void OnProgress()
	{
		if (this.challengeProgressTracker.param0 < Mathf.FloorToInt(ShotClock.ElapsedTime))
		{
			this.Completed();
		}
	}
}
