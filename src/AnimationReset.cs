using UnityEngine;

/** This resets the Animation Clip on the Animation to frame 0 when the next shooting game begins
 *  Needed for countnets that only play intermittently
 */
public class AnimationReset : GPBehavior
{
	void Awake()
	{
		ShootingCountdown.onCountdownPopped += OnShootingGameStart;
	}

	void OnDestroy()
	{
		ShootingCountdown.onCountdownPopped -= OnShootingGameStart;
	}

	void OnShootingGameStart()
	{
		// Rewinding to time zero and sampling poses the object at frame 0, then Stop leaves it
		// there until the clip is played again.
		animation[animation.clip.name].normalizedTime = 0;
		animation.Play ();
		animation.Sample();
		animation.Stop();
	}
}
