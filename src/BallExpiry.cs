/*
 * Times a ball's lifetime: after StartTimer's delay it shrinks the ball to zero over 0.25 seconds,
 * then pools it; disabling cancels pending timers.
 */
using UnityEngine;

internal class BallExpiry : GPBehavior
{
	public void StartTimer(float time)
	{
		base.Invoke("BeginExpire", time);
	}
	
	private void OnDisable()
	{
		base.CancelInvoke();
	}
	
	private void BeginExpire()
	{
		TweenScale tween = TweenScale.Begin(base.gameObject, 0.25f, Vector3.zero);
		tween.callWhenFinished = "Expire";
		tween.eventReceiver = base.gameObject;
	}
	
	private void Expire()
	{
		Ball.Deallocate(base.gameObject);
	}
}
