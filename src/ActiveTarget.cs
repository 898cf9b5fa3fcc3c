/*
 * Sets up a collision target that reacts to live balls. A live hit sets the ball to the configured
 * state, plays the named shoot animation, reports the hit with the target's tag, flashes
 * activeColor and fires an effect chosen by the tag. The first qualifying hit also starts this
 * object's animation and any child animations and particle systems. With isSingleEvent set, that
 * start and the court effect happen only once, until the shooting-game start message clears
 * hasActivated and stops child particles that do not play on awake.
 */
using UnityEngine;
using System.Collections;

public enum TargetTag { Basket, Ally, Opponent, Background1, Background2, Background1and2, Cheerleader, Mascot, Missed }

public class ActiveTarget : GPBehavior {
	public Ball.States ballState;
	public TargetTag targetTag = TargetTag.Missed;
	public string animationName;
	public bool isSingleEvent;
	public Color activeColor = Color.green;

	bool hasActivated = false;
	void Awake() {
		Messenger.onShootingGameStart += OnReset;
	}

	void OnDestroy() {
		Messenger.onShootingGameStart -= OnReset;
	}

	void OnReset() {
		hasActivated = false;
		foreach (var particle in GetComponentsInChildren<ParticleSystem>()) {
			if (!particle.playOnAwake) {
				particle.Stop();
			}
		}
	}

	void OnCollisionEnter(Collision collision) {
		Collider other = collision.collider;
		
		Ball b = other.gameObject.GetComponent<Ball>();
		if (b.IsLive) {
			b.State = ballState;
			ShootAnims.Play(animationName);		
			Messenger.OnHitActive(b, targetTag);
			StartCoroutine(glow());
			if (targetTag == TargetTag.Cheerleader) {
				EffectsConduit.TriggerEvent(gameObject, EffectEvent.Type.Hit, "Cheerleader", 0);
			} else if (targetTag == TargetTag.Mascot) {
				EffectsConduit.TriggerEvent(gameObject, EffectEvent.Type.Hit, "Mascot", 0);
			} else {
				var courtName = CourtBackground.GetCourtName();
				// Tags other than Background1 and Background2, such as Background1and2, keep view
				// index 0.
				var viewIndex = 0;
				if (targetTag == TargetTag.Background1) {
					viewIndex = 1;
				} else if (targetTag == TargetTag.Background2) {
					viewIndex = 2;
				}
				if (!isSingleEvent || !hasActivated) {
					EffectsConduit.TriggerEvent(gameObject, EffectEvent.Type.Hit, courtName, viewIndex);
				}
			}

			// The cheerleader and mascot effects above fire on every live hit, unlike this block.
			if (!isSingleEvent || !hasActivated) {
				hasActivated = true;
				if (animation && !animation.isPlaying) {				
					animation.Play();
				}

				var animations = GetComponentsInChildren<Animation>();
				foreach (var a in animations) {
					if (!a.isPlaying) {
						a.Play();
					}
				}

				var particles = GetComponentsInChildren<ParticleSystem>();
				foreach (var particle in particles) {
					if (!particle.isPlaying) {
						particle.Play();
					}
				}
			}
		}
    }

	public IEnumerator glow() {
		TweenColor.Begin(gameObject, 0.1f, activeColor);
		yield return new WaitForSeconds(0.3f);
		TweenColor.Begin(gameObject, 0.1f, Color.white);
	}
}
