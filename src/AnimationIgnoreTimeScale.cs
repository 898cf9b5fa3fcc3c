using UnityEngine;


/*
 * Ensures the Animation class always plays the animation at a fixed speed,
 * regardless of the time scale.
 */

[RequireComponent(typeof(Animation))]
class AnimationIgnoreTimeScale : GPBehavior {
	public AnimationIgnoreTimeScale() {}

	// The time scale the speeds were last set for.
	float speedScale;

	void Awake() {
		foreach (AnimationState animState in animation) {
			// Example: at timeScale 0.5 the speed becomes 2, so playback looks normal. A timeScale
			// of 0 here gives an infinite speed.
			animState.speed = 1f / Time.timeScale;
		}
		speedScale = Time.timeScale;
	}

	void Update() {
		// Follows later changes of the time scale (a pause), keeping each state's own speed.
		foreach (AnimationState animState in animation) {
			animState.speed *= speedScale / Time.timeScale;
		}
		speedScale = Time.timeScale;
	}
}
