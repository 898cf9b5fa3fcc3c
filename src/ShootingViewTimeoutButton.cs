/*
 * Pauses by cutting the time scale to near zero, pushing PauseView and firing the Paused effect
 * event.
 */
using UnityEngine;

class ShootingViewTimeoutButton : GPBehavior
{
	void OnClick()
	{
		Time.timeScale = 0.0001f;
		ViewManager.Push(typeof(PauseView));
		EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Paused);
	}
}
