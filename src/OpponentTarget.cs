/*
 * Opponent that steals live balls on collision, costing shot-clock time and granting a random
 * powerdown. A live Fireball passing through its trigger destroys it. Freeze and Thaw pause and
 * resume every animation state on the object.
 */
using UnityEngine;

public class OpponentTarget : CoachedTarget {
    public AudioClip clip;
    /// <summary>
    /// Seconds taken off the shot clock per steal, read from config in Awake.
    /// </summary>
    ELMERIA.Config.FloatOption timeLost;

    void Awake() {
        timeLost = ELMERIA.Config.GetFloat("timeLostOnSteal");
    }

    void OnCollisionEnter(Collision collision) {
        Collider collider = collision.collider;
        Ball ball = collider.gameObject.GetComponent<Ball>();

        if(ball.IsLive) {
            ball.State = Ball.States.HitOpponent;
            ball.ApplyPowerdowns();

            ShotClock.AddTime(-(float) timeLost);
            BallRack.Instance.AwardRandomPowerdown();
            ShootAnims.Play("Turnover");

            EffectsConduit.TriggerEvent(gameObject, EffectEvent.Type.Stolen, string.Empty);

            Messenger.OnSteal(ball, TargetTag.Opponent);
        }
    }

    void OnTriggerEnter(Collider collider) {
        Ball ball = collider.gameObject.GetComponent<Ball>();

        if(ball.IsLive) {
            foreach(Ball.Effect effect in ball.spec.effects) {
                switch(effect.type) {
                    case Ball.Effect.Type.Fireball: {
                        EffectsConduit.TriggerEvent(gameObject, EffectEvent.Type.Made, "FireBall");
                        // Returns after the first Fireball, so no later effects on the ball are
                        // checked once this object is marked for destruction.
                        Explode();
                        return;
                    }
                }
            }
        }
    }

    public void Explode() {
        Destroy(gameObject);
    }

    public void Freeze(float seconds) {
        foreach(AnimationState animationState in animation) {
            animationState.speed = 0;
        }
        // Thaw restores speed 1 rather than any earlier speed. A second Freeze before Thaw
        // schedules another Thaw, and whichever fires first ends the freeze.
        Invoke("Thaw", seconds);
    }

    void Thaw() {
        foreach(AnimationState animationState in animation) {
            animationState.speed = 1;
        }
    }
}
