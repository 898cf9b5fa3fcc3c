/*
 * Counts a basket when a ball passes down through the hoop trigger, then applies the ball's
 * effects, plays make feedback, reports the shot and extends the shot clock. OnTriggerEnter adds a
 * ball to candidates only if it enters above the trigger's origin while live or after hitting
 * backboard or rim. OnTriggerExit scores it only if it leaves below that origin. A candidate is
 * removed on every exit, so a ball that enters and goes back out the top is never scored.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasketTarget : GPBehavior {

    public AudioClip clip;
	public ParticleSystem freethrowMake;
	public ParticleSystem slamdunkMake;
	public ParticleSystem fastbreakMake;
	public ParticleSystem moneyballMake;

    ELMERIA.Config.FloatOption timeGained;
    /// <summary>
    /// Balls that entered from above and have not yet exited; a HashSet, so repeated enters keep a
    /// single entry.
    /// </summary>
    HashSet<Ball> candidates = new HashSet<Ball>();
	
    void Awake() {
        timeGained = ELMERIA.Config.GetFloat("timeGainedOnMake");
    }
    
    void OnTriggerEnter(Collider collider) {
        Ball ball = collider.gameObject.GetComponent<Ball>();

        if(ball.IsLive || ball.State == Ball.States.HitBackboardRim) {
            if(ball.transform.position.y > transform.position.y) {
                candidates.Add(ball);
            }
        }
    }

	void OnTriggerExit(Collider collider) {
        Ball ball = collider.gameObject.GetComponent<Ball>();

        if(candidates.Contains(ball)) {
            if(ball.transform.position.y < transform.position.y) {
                ball.State = Ball.States.HitBasket;

                // Each listed effect is applied in order, and param values are read by position;
                // for example, an Iceball's param[0] is the freeze time in seconds passed to every
                // OpponentTarget under Coach.
                foreach(Ball.Effect effect in ball.spec.effects) {
                    switch(effect.type) {
                        case Ball.Effect.Type.Iceball: {
                            OpponentTarget[] targets = Coach.Instance.GetComponentsInChildren<OpponentTarget>();
                            foreach(OpponentTarget target in targets) {
                                target.Freeze(effect.param[0]);
                            }
                            EffectsConduit.TriggerEvent(gameObject, EffectEvent.Type.Made, "IceBall");
                            break;
                        }
                        case Ball.Effect.Type.FireRateMod: {
                            ShootingGame.Instance.OverrideShotRefactoryPeriod(effect.param[0], effect.param[1]);
                            break;
                        }
                        case Ball.Effect.Type.FreeThrow: {
                            // Opponents are disabled through Coach first, then every current
                            // OpponentTarget under Coach is destroyed via Explode.
                            Coach.Instance.DisableOpponents(effect.param[0]);
                            OpponentTarget[] targets = Coach.Instance.GetComponentsInChildren<OpponentTarget>();
                            foreach(OpponentTarget target in targets) {
                                target.Explode();
                            }
                            EffectsConduit.TriggerEvent(gameObject, EffectEvent.Type.Made, "FreeThrow");
                            break;
                        }
                        case Ball.Effect.Type.AllStar: {
                            BallRack.Instance.ApplyAllStarPowerUp();
                            break;
                        }
                        case Ball.Effect.Type.MoveToKey: {
                            ShootingGame.Instance.MovePlayerToKey(effect.param[0], effect.param[1]);
                            break;
                        }
                    }
                }

                // Power-up balls play an animation named by their item code name plus a matching
                // particle system; code names other than the four listed play no particles.
                if(ball.spec.item.type == Item.Type.PowerUpBall) {
                    ShootAnims.Play(ball.spec.item.code_name);
					
					switch(ball.spec.item.code_name) {
					case "slamdunk":
						slamdunkMake.Play();
						break;
					case "freethrow":
						freethrowMake.Play();
						break;
					case "fastbreak":
						fastbreakMake.Play();
						break;
					case "moneyball":
						moneyballMake.Play();
						break;
					}
					
					Messenger.OnPowerUpApplied(ball);
				} else if(ball.spec.item.type == Item.Type.PowerDownBall) {
                    Messenger.OnPowerDownAvoided(ball);
                    ShootAnims.Play("Make");
                } else {
                    ShootAnims.Play("Make");
                }

                Messenger.OnShotMade(ball, TargetTag.Basket);

                // Push back game
                ShotClock.AddTime((float) timeGained);
                
                EffectsConduit.TriggerEvent(gameObject, EffectEvent.Type.Made, ball.spec.item.code_name);
            }
            candidates.Remove(ball);
        }
    }
}
