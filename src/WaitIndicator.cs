using UnityEngine;

/// <summary>
/// Singleton loading spinner driven by static On and Off calls; the first On loads and instantiates
/// the prefab, whose Awake registers the instance.
/// </summary>
internal class WaitIndicator : GPBehavior
{
	public GameObject indicator;

	private static WaitIndicator instance = null;
	private static bool started = false;
	private static bool stopping = false;

	private void Awake()
	{
		instance = this;

		// Disable everything to begin with.
		this.indicator.SetActiveRecursively(false);

		// Parent ourselves to UIRoot, so that we are properly scaled with the rest of the UI behavior.
		GameObject uiRoot = GameObject.Find("UI Root");
		this.transform.parent = uiRoot.transform;
		this.transform.localPosition = Vector3.zero;
		this.transform.localScale = Vector3.one;

		// Convert screen width and height of the screen to UI pixel units. The height here should be 
		// equivalent to the canvas height in the UIRoot. We take this height value and scale it
		// based on the screen's aspect ratio to get the correct width in UI pixel units, and use this
		// as our reference for sizing the indicator.
		float UIwidth = 1024f / Screen.height * Screen.width;
		// With a 1024-unit canvas height on a 2048x1536 screen, UIwidth is about 1365 and
		// halfScale is floor(341.3 - 25) = 316.
		float halfScale = Mathf.Floor( UIwidth / 4f - 25f );

		Transform indicatorTransform = this.indicator.transform;
		indicatorTransform.localScale = new Vector3( halfScale, halfScale, halfScale );
		// Pushing the indicator back by its own scale keeps it behind the rest of the UI at any
		// size.
		indicatorTransform.localPosition = new Vector3( 0f, 0f, -halfScale );
	}

	private void InstanceOn()
	{
		this.indicator.SetActiveRecursively(true);
		this.animation.Play("intro");
	}

	private void OnOutroAnimationFinished()
	{
		this.indicator.SetActiveRecursively(false);
		started = false;
		stopping = false;
	}

	public static void On()
	{
		// On relies on Instantiate running Awake synchronously so that instance is set before it
		// is used below.
		if (instance == null) 
		{
			GameObject asset = ResourcesAgent.Load("Wait Indicator") as GameObject;
			Object.Instantiate(asset);
		}

		if(started == false || stopping)
		{
			started = true;
			stopping = false;
			instance.CancelInvoke();
			// The indicator only appears after a 2.5 second delay, so short waits never show it; a
			// later On cancels nothing once started, but one during Off's outro cancels its ending.
			instance.Invoke("InstanceOn", 2.5f);
		}
	}

	public static void Off()
	{
		if (instance != null && stopping == false)
		{
			stopping = true;
			// Cancelling first stops a pending InstanceOn from showing the indicator after Off was
			// called.
			instance.CancelInvoke();
			instance.animation.PlayQueued("outro");
			// The 0.25 second delay is assumed to match the outro clip; started and stopping are
			// only cleared here.
			instance.Invoke("OnOutroAnimationFinished", 0.25f);
		}
	}
}
