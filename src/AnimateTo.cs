/// A animation that animates a transform from its current position to its
/// target position
public class AnimateTo {
/// Animates the subject to the target object.
///
/// The subject must already have a transform. An Animation component is
/// added if it is missing.
///
/// @param subject The game object to animate.
/// @param position The position to animate to.
/// @param animName Name to give the animation.
///
/// @return The animatin clip.
	
	public static UnityEngine.AnimationClip Target(
		UnityEngine.GameObject subject,
		UnityEngine.Vector3 position,
		System.Nullable<UnityEngine.Quaternion> rotation = null,
		float duration = 0.0f,
		float speed = 0.0f,
		string animName = "AnimateTo",
		string callback = null,
		float callbackTime = 1.0f,
		bool defer = false) {

		// Later steps reach the component through subject.animation, not this local, so a
		// component added here still receives the clip.
		UnityEngine.Animation animation =
			subject.GetComponent<UnityEngine.Animation>();
		if(animation == null) {
			subject.AddComponent<UnityEngine.Animation>();
		}
		
		// A duration of 0 means derive it from speed, which must then be nonzero. A distance of 10
		// at speed 2 gives 5 seconds.
		if(duration == 0.0f) {
			// Measured in local space, so position is relative to the parent, like the curves
			// below.
			UnityEngine.Vector3 d = position - subject.transform.localPosition;
			float distance = d.magnitude;
			duration = distance / speed;
		}
		
		// Create a clip
		UnityEngine.AnimationClip c = new UnityEngine.AnimationClip();
		
		// Setup x translation
		UnityEngine.Keyframe x1 =
			new UnityEngine.Keyframe(0.0f, subject.transform.localPosition.x);
		// Two keys with default zero tangents, so each axis eases in and out over the duration.
		UnityEngine.Keyframe x2 = new UnityEngine.Keyframe(duration, position.x);
		UnityEngine.AnimationCurve x =
			new UnityEngine.AnimationCurve(new UnityEngine.Keyframe[] {x1, x2});
		// An empty path targets the subject's own transform rather than a child.
		c.SetCurve(
			string.Empty, typeof(UnityEngine.Transform), "localPosition.x", x);

		// Setup y translation
		UnityEngine.Keyframe y1 =
			new UnityEngine.Keyframe(0.0f, subject.transform.localPosition.y);
		UnityEngine.Keyframe y2 = new UnityEngine.Keyframe(duration, position.y);
		UnityEngine.AnimationCurve y =
			new UnityEngine.AnimationCurve(new UnityEngine.Keyframe[] {y1, y2});
		c.SetCurve(
			string.Empty, typeof(UnityEngine.Transform), "localPosition.y", y);

		// Setup z translation.
		UnityEngine.Keyframe z1 =
			new UnityEngine.Keyframe(0.0f, subject.transform.localPosition.z);
		UnityEngine.Keyframe z2 = new UnityEngine.Keyframe(duration, position.z);
		UnityEngine.AnimationCurve z =
			new UnityEngine.AnimationCurve(new UnityEngine.Keyframe[] {z1, z2});
		c.SetCurve(
			string.Empty, typeof(UnityEngine.Transform), "localPosition.z", z);
		
		// All four quaternion components are keyed at the same two times, so they change in step.
		if(rotation.HasValue) {
			UnityEngine.Keyframe qx1 =
				new UnityEngine.Keyframe(0.0f,
				                         subject.transform.localRotation.x);
			UnityEngine.Keyframe qx2 =
				new UnityEngine.Keyframe(duration, rotation.Value.x);
			UnityEngine.AnimationCurve qx =
				new UnityEngine.AnimationCurve(
					new UnityEngine.Keyframe[] {qx1, qx2});
			c.SetCurve(
			           string.Empty, typeof(UnityEngine.Transform),
			           "localRotation.x", qx);

			UnityEngine.Keyframe qy1 =
				new UnityEngine.Keyframe(0.0f,
				                         subject.transform.localRotation.y);
			UnityEngine.Keyframe qy2 =
				new UnityEngine.Keyframe(duration, rotation.Value.y);
			UnityEngine.AnimationCurve qy =
				new UnityEngine.AnimationCurve(
					new UnityEngine.Keyframe[] {qy1, qy2});
			c.SetCurve(
			           string.Empty, typeof(UnityEngine.Transform),
			           "localRotation.y", qy);
			
			UnityEngine.Keyframe qz1 =
				new UnityEngine.Keyframe(0.0f, subject.transform.localRotation.z);
			UnityEngine.Keyframe qz2 =
				new UnityEngine.Keyframe(duration, rotation.Value.z);
			UnityEngine.AnimationCurve qz =
				new UnityEngine.AnimationCurve(new UnityEngine.Keyframe[] {qz1, qz2});
			c.SetCurve(
			           string.Empty, typeof(UnityEngine.Transform),
			           "localRotation.z", qz);
			
			UnityEngine.Keyframe qw1 =
				new UnityEngine.Keyframe(0.0f, subject.transform.localRotation.w);
			UnityEngine.Keyframe qw2 =
				new UnityEngine.Keyframe(duration, rotation.Value.w);
			UnityEngine.AnimationCurve qw =
				new UnityEngine.AnimationCurve(new UnityEngine.Keyframe[] {qw1, qw2});
			c.SetCurve(
			           string.Empty, typeof(UnityEngine.Transform),
			           "localRotation.w", qw);
		}
		       

		// If there is a callback to act on when animation is complete set that up 
		if(callback != null) {
			UnityEngine.AnimationEvent e = new UnityEngine.AnimationEvent();
			e.functionName = callback;
			// callbackTime is a fraction of the duration. 0.5 over 4 seconds fires at 2 seconds,
			// and the default 1 fires at the end.
			e.time = duration * callbackTime;
			c.AddEvent(e);
		}
		
		subject.animation.AddClip(c, animName);

		// With defer set, the clip is only added, and the caller starts it later by animName.
		if(!defer) {
			subject.animation.Play(animName);
		}

		return c;
	}
}
