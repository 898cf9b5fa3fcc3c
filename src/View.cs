/*
 * Placing this component pushes its own view type, then removes itself.
 */
using UnityEngine;

public abstract class View : GPBehavior
{
	void Start()
	{
		Destroy(gameObject);
		ViewManager.Push(GetType());
	}
}
