/*
 * Root of one UI element prefab, driven by ViewManager's Transition. Awake registers each child
 * panel's layer with ViewLayerManager and hides the object. Intro shows it and plays an animation,
 * and Outro plays one and then destroys it; both return how long the caller should wait. OnDestroy
 * releases the layer registrations.
 */
using UnityEngine;

public class ViewElement : GPBehavior
{
	public enum WaitMode { Wait, DontWait }
	
	public WaitMode introMode;
	public WaitMode outroMode;

	public event System.Action onBeginOutro;

	/// <summary>
	/// Shared empty array keeps OnDestroy's loop valid even if Awake never ran.
	/// </summary>
	private static readonly int[] nullLayerReferences = new int[0];
	private int[] layerReferences = nullLayerReferences;
	
	void Awake()
	{
		// One reference per panel, so two panels on the same layer add and later release two
		// references.
		UIPanel[] panels = GetComponentsInChildren<UIPanel>();
		layerReferences = new int[panels.Length];
		for(int i = 0; i < layerReferences.Length; i++)
		{
			layerReferences[i] = panels[i].gameObject.layer;
			ViewLayerManager.NotifyVisible(layerReferences[i]);
		}
		NGUITools.SetActive(gameObject, false);
	}
	
	public float Intro(ViewManager.Intent intent)
	{
		NGUITools.SetActive(gameObject, true);
		return IntroElement(intent);
	}
	
	AnimationState GetIntroAnimation(ViewManager.Intent intent)
	{
		AnimationState state = null;
        if(animation != null)
		{
			// Looks up a clip named "intro" plus the intent, e.g. "introBack", falling back to
			// plain "intro".
			state = animation["intro" + intent];
			if(state == null)
			{
				state = animation["intro"];
			}
		}
		return state;
	}
	
	protected virtual float IntroElement(ViewManager.Intent intent)
	{
		AnimationState state = GetIntroAnimation(intent);
		if(state != null)
		{
			// Speed 1/timeScale plays the clip in real time; at timeScale 0.5, a 1 s clip gives a
			// 0.5 s scaled wait.
			state.speed = 1f / Time.timeScale;
			animation.Play(state.name);
			return introMode == WaitMode.DontWait ? 0 : state.length * Time.timeScale;
		}
		return 0;
	}
	
	public float Outro(ViewManager.Intent intent)
	{
		return OutroElement(intent);
	}
	
	AnimationState GetOutroAnimation(ViewManager.Intent intent)
	{
		AnimationState state = null;
		if(animation != null)
		{
			// Fallback order: "outro" plus intent, then "outro", then the intro clip played
			// backwards from its end.
			state = animation["outro" + intent];
			if(state == null)
			{
				state = animation["outro"];
				if(state == null)
				{
					state = GetIntroAnimation(intent);
					if(state != null)
					{
						state.speed = -1;
						state.normalizedTime = 1;
					}
				}
			}
		}
	    return state;
	}
	
	protected virtual float OutroElement(ViewManager.Intent intent)
	{
		if(onBeginOutro != null)
		{
			onBeginOutro();
		}
		
		AnimationState state = GetOutroAnimation(intent);
		if(state != null)
		{
			// Multiplying keeps the -1 sign of a reversed intro.
			state.speed *= 1f / Time.timeScale;
			animation.Play(state.name);
			float time = state.length * Time.timeScale;
			// Destruction is scheduled even in DontWait mode.
			Invoke("OnOutroFinished", time);
			return outroMode == WaitMode.DontWait ? 0 : time;
		}
		else
		{
			// Without any clip, the element is destroyed immediately.
			OnOutroFinished();
		}
		return 0;
	}
	
	void OnOutroFinished()
	{
		Destroy(gameObject);
	}
	
	void OnDestroy()
	{
		for(int i = 0; i < layerReferences.Length; i++)
		{
			ViewLayerManager.NotifyHidden(layerReferences[i]);
		}
	}
}
