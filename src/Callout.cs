/*
 * Dismiss raises onDismiss once, starts each outro animation found anywhere in the callout's
 * hierarchy, and destroys the object after the longest one.
 */
using UnityEngine;

internal class Callout : GPBehavior 
{
	public event System.Action onDismiss;
	
	/// <summary>
	/// Longest outro length found so far; negative infinity lets any real length replace it.
	/// </summary>
	private float maxOutroTime = System.Single.NegativeInfinity;

	public void Dismiss()
	{
		if (this.onDismiss != null)
		{
			this.onDismiss();
			// Fires once: a tap during the outro dismisses nothing more.
			this.onDismiss = null;
		}

		this.PlayOutroRecursive(this.transform);
		Object.Destroy(this.gameObject, maxOutroTime);
	}

	private void PlayOutroRecursive(Transform parent)
	{
		Animation animation = parent.animation;
		if (animation != null)
		{
			AnimationState state = animation["outro"];
			if (state != null)
			{
				animation.Play(state.name);
				maxOutroTime = maxOutroTime < state.length ? state.length : maxOutroTime;
			}
		}

		int childCount = parent.childCount;
		for (int i = 0; i < childCount; i++)
		{
			Transform pt = parent.GetChild(i);
			this.PlayOutroRecursive(pt);
		}
	}
}
