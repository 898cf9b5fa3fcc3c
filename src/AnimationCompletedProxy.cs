/*
 * Runs the stored callback once on OnAnimationCompleted, then removes this component.
 */
using UnityEngine;


delegate void AnimationCompletedCallback();

class AnimationCompletedProxy : GPBehavior {
	public AnimationCompletedCallback callback;


	public AnimationCompletedProxy() {}


	void OnAnimationCompleted() {
		callback();
		Destroy(this);
	}
}
