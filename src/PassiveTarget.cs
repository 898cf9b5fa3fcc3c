/*
 * On any collision with a ball, raises a Hit effect event and marks that ball as missed.
 */
using UnityEngine;

public class PassiveTarget : GPBehavior {
    public AudioClip clip;

    void OnCollisionEnter(Collision collision) {
        Collider collider = collision.collider;
        Ball ball = collider.gameObject.GetComponent<Ball>();
        
        EffectsConduit.TriggerEvent(gameObject, EffectEvent.Type.Hit, string.Empty);
        ball.ConsiderMissed();
    }
}
