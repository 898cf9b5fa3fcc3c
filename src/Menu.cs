/*
 * A slide-in menu whose instance is reached by the menu buttons through the static field set in
 * Awake. Open and Close start slide animations, put an AnimationCompletedProxy on each moving
 * object, and count the animations in activeAnimations. The input blocker stays active until that
 * count reaches zero, so taps are ignored mid-animation. Once both slide-outs of a close finish,
 * disabledObjects are hidden and the panels snap back to zero.
 */
using UnityEngine;

class Menu : GPBehavior
{
	bool isOpen = false;
	/// <summary>
	/// Animations still running; each completion callback decrements it.
	/// </summary>
	int activeAnimations = 0;
	
	public GameObject inputBlocker;
	public GameObject buttonBackground;
	public GameObject buttonRoot;
	public GameObject menuButton;
	public GameObject[] disabledObjects;
	public GameObject closeButton;

	public static Menu instance = null;

	void Awake() { instance = this; }

	void Start()
	{
		inputBlocker.active = false;
		foreach(GameObject go in disabledObjects) NGUITools.SetActive(go, false);
	}

	public void Toggle() { if (isOpen) { Close(); } else { Open(); } }
	public void Open()
	{
		isOpen = true;
		inputBlocker.active = true;

		// One animation per child button plus one for the background; for example, four children
		// give 5.
		activeAnimations = buttonRoot.transform.GetChildCount() + 1;
		
		AnimationCompletedProxy animationProxy = buttonBackground.AddComponent<AnimationCompletedProxy>();
		animationProxy.callback = OnAppearAnimationCompleted;

		// Keep the resting position, jump to the off-screen start, then animate back to the
		// resting position.
		Vector3 pos = buttonBackground.transform.localPosition;
		buttonBackground.transform.localPosition = new Vector3(-160.0f, 0.0f, 0.0f);
		AnimateTo.Target(buttonBackground, pos, null,
						 0.0f, 780.0f,
						 "AnimateTo", "OnAnimationCompleted");

		foreach (Transform child in buttonRoot.transform)
		{
			animationProxy = child.gameObject.AddComponent<AnimationCompletedProxy>();
			animationProxy.callback = OnAppearAnimationCompleted;

			pos = child.localPosition;
			child.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
			AnimateTo.Target(child.gameObject, pos, null,
							 0.0f, 1200.0f,
							 "AnimateTo", "OnAnimationCompleted");
		}

		foreach(GameObject go in disabledObjects) NGUITools.SetActive(go, true);

		TweenColor.Begin(closeButton, 0.1f, new Color(0.0f, 0.0f, 0.0f, 0.75f));
	}
	public void Close()
	{
		isOpen = false;
		inputBlocker.active = true;
		
		// Only the background and the button root move on close, so two completions end it.
		activeAnimations = 2;
		
		Vector3 pos = new Vector3(-160.0f, 0.0f, 0.0f);

		AnimationCompletedProxy animationProxy = buttonBackground.AddComponent<AnimationCompletedProxy>();
		animationProxy.callback = OnVanishAnimationCompleted;
		
		AnimateTo.Target(buttonBackground, pos, null,
						 0.0f, 780.0f,
						 "AnimateTo", "OnAnimationCompleted");
		
		animationProxy = buttonRoot.AddComponent<AnimationCompletedProxy>();
		animationProxy.callback = OnVanishAnimationCompleted;
		
		AnimateTo.Target(buttonRoot, pos, null,
						 0.0f, 780.0f,
						 "AnimateTo", "OnAnimationCompleted");

		TweenColor.Begin(closeButton, 0.1f, new Color(0.0f, 0.0f, 0.0f, 0.0f));
	}

	void OnAppearAnimationCompleted()
	{
		if (--activeAnimations == 0)
			inputBlocker.active = false;
	}
	void OnVanishAnimationCompleted()
	{
		if (--activeAnimations == 0)
		{
			inputBlocker.active = false;
			foreach(GameObject go in disabledObjects) NGUITools.SetActive(go, false);

			// Resetting lets the next Open read zero as the resting position it animates back to,
			// rather than the off-screen spot where Close left the panels.
			buttonBackground.transform.localPosition = Vector3.zero;
			buttonRoot.transform.localPosition = Vector3.zero;
		}
	}
}
