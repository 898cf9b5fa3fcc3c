/*
 * Shows the challenge-completed screen for three seconds, but only on the first cycle of a non-MP
 * court where at least one challenge was completed. TriggerCheckEffect fires the challenge unlock
 * effect.
 */
using UnityEngine;

class ChallengeCompletedScreen
	: GPBehavior
{
	public static string[] screen = { "Challenge Completed Screen" };

	void Start()
	{
		ViewManager.Tag("Screen");
	}

	void TriggerCheckEffect()
	{
		EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Unlocked, "Challenge");		
	}

	public static bool IsValid(ref bool wait)
	{
		ScreenFlow.advanceTime = 3.0f;
		return ScreenFlow.isFirstCycle
			&& Broker.SelectedCourt != null && !Broker.SelectedCourt.IsMPCourt
			&& ShootingGame.Instance.completedChallenges.Count > 0;
	}
}
