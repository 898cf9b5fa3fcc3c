using UnityEngine;


/*
 * Ensures the Animation class always plays the animation at a fixed speed,
 * regardless of the time scale.
 */

[RequireComponent(typeof(Animation))]
class AnimationIgnoreTimeScale : GPBehavior {
	public AnimationIgnoreTimeScale() {}


	void Awake() {
		foreach (AnimationState animState in animation) {
			// Example: at timeScale 0.5 the speed becomes 2, so playback looks normal. A timeScale
			// of 0 here gives an infinite speed.
			animState.speed = 1f / Time.timeScale;
		}
	}
}
