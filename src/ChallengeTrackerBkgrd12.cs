/*
 * Completes once both Background1 and Background2 are hit, in either order and across shots, each
 * held as one bit of a mask.
 */
using UnityEngine;

internal class ChallengeTrackerBkgrd12 : ChallengeTrackerShotEvent
{
	private int hitBackground1and2;
	
	public override void OnProgress(Ball ball, TargetTag targetTag)
	{
		if (targetTag == TargetTag.Background1)
		{
			this.hitBackground1and2 = this.hitBackground1and2 | 0x1;
		}

		if (targetTag == TargetTag.Background2)
		{
			this.hitBackground1and2 = this.hitBackground1and2 | 0x2;
		}

		if (this.hitBackground1and2 == (0x1 | 0x2))
		{
			this.Completed();
		}
	}
}
