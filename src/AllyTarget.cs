/*
 * Turns a live ball hitting a standing ally into an assist. The ball is marked HitAlly, and
 * put-back effects award the ball's power-up. Power-up and power-down items are reported, and the
 * configured assist time is added to the shot clock. A spin token or a random power-up is awarded
 * before the effect event, the assist message and the knock-down.
 */
using UnityEngine;
using ELMERIA;
using static ELMERIA.Config;

public class AllyTarget : CoachedTarget {
	FloatOption timeGained;

	TrackedTarget trackedTarget;
	
	void Awake() {
		trackedTarget = GetComponent<TrackedTarget>();
		timeGained = Config.GetFloat("timeGainedOnAssist");
	}
	
	void OnCollisionEnter(Collision collision) {
		// Once knocked down, the target stops counting hits.
		if (trackedTarget.dead) {
			return;
		}
		Collider other = collision.collider;
		Ball b = other.gameObject.GetComponent<Ball>();
		if (b.IsLive) {
			b.State = Ball.States.HitAlly;

			var isPutBack = false;
			foreach (var effect in b.spec.effects) {
				switch (effect.type) {
				case Ball.Effect.Type.PutBack:
					BallRack.Instance.AwardPowerup(b.spec);
					isPutBack = true;
					ShootAnims.Play("passedputback");
					putbackMake.Play();
					break;
				}
			}

			if (b.spec.item.type == Item.Type.PowerUpBall) {
				Messenger.OnPowerUpApplied(b);
			}
			if (b.spec.item.type == Item.Type.PowerDownBall) {
				Messenger.OnPowerDownAvoided(b);
			}
		
			ShotClock.AddTime(timeGained);

			if (Random.value < ShootingGame.LevelPlayParams.spinTokenOnAssistChance) {
				Scorekeeper.OnSpinTokensAwarded(1);
				// A put-back already played its own animation, so the assist animation is skipped.
				if (!isPutBack) {
					ShootAnims.Play("AssistSpin");
				}
			} else {
				var awardMultiplier = Scorekeeper.GetAllStarStreakMultiplier();
				BallRack.Instance.AwardRandomPowerup(awardMultiplier);

				if (!isPutBack) {
					ShootAnims.Play("AssistPowerUp");
				}
			}
		
			EffectsConduit.TriggerEvent(gameObject, EffectEvent.Type.Assisted, b.spec.item.code_name, 0);
			
			Messenger.OnAssist(b, TargetTag.Ally);
			trackedTarget.KnockDown();
		}
	}
	
	public ParticleSystem putbackMake;
}
