/*
 * Toggles a slide-out group of message filter buttons, which the other filter buttons reach
 * through the static instance. Open activates the group and slides it to x 0. Close slides it and
 * the clear-confirm group to x 240 over 0.2 seconds, then deactivates both through a delayed
 * Invoke. Both groups are also deactivated at Start and whenever the enclosing view element begins
 * its outro.
 */
using System;

using UnityEngine;
using Object = UnityEngine.Object;

public class MessagesFilterButton : GPBehavior
{
	public static MessagesFilterButton instance = null;
	
	public GameObject buttonGroup;
	public GameObject buttonClearGroup;

	bool isOpen = false;

	void Awake()
	{
		instance = this;
        ViewElement ve = NGUITools.FindInParents<ViewElement>(gameObject);
        ve.onBeginOutro += DisableButtonGroup;
    }

	void Start()
	{
		DisableButtonGroup();
	}
	
	public void Toggle() { if (isOpen) { Close(); } else { Open(); } }
	public void Open()
	{
		isOpen = true;
		// Cancel a deactivation still pending from a recent Close, or it would hide the group that
		// was just reopened.
		CancelInvoke("DisableButtonGroup");
		NGUITools.SetActive(buttonGroup, true);
		AnimateTo.Target(buttonGroup, new Vector3(0.0f, 0.0f, 0.0f), null,
						 0.2f, 0.0f,
						 "AnimateTo");
	}

	public void Close()
	{
		isOpen = false;

		float time = 0.2f;

		AnimateTo.Target(buttonGroup, new Vector3(240.0f, 0.0f, 0.0f), null,
						 time, 0.0f,
						 "AnimateTo");

		AnimateTo.Target(buttonClearGroup, new Vector3(240.0f, buttonClearGroup.transform.localPosition.y, 0.0f), null,
						 time, 0.0f,
						 "AnimateTo");

		Invoke("DisableButtonGroup", time);
	}

	void DisableButtonGroup()
	{
		NGUITools.SetActive(buttonGroup, false);	
		NGUITools.SetActive(buttonClearGroup, false);
	}

	void OnClick()
	{
		Toggle();
	}
}
