/*
 * Marks a live ball as having hit the backboard or rim; the Backboard effect fires on every
 * collision, live ball or not.
 */
using UnityEngine;

public class BackboardRimTarget : GPBehavior {
	public string tag = "Backboard";
	
	void OnCollisionEnter(Collision collision) {
		Collider other = collision.collider;
		Ball b = other.gameObject.GetComponent<Ball>();
		if (b.IsLive) {
			b.State = Ball.States.HitBackboardRim;
		}
		
		EffectsConduit.TriggerEvent(gameObject, EffectEvent.Type.Hit, "Backboard", 0);
	}
}
