/*
 * Adds each event's integer amount to progress through SimpleProgress.
 */
using UnityEngine;

internal class ChallengeTrackerIntEvent : ChallengeTracker
{
	public override void OnProgress(int progress)
	{
		this.SimpleProgress(progress);
	}
}
