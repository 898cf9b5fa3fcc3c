/*
 * Activates the clear-confirm group and slides it to x 0, keeping its height, so that deleting all
 * messages asks for confirmation first.
 */
using System;

using UnityEngine;
using Object = UnityEngine.Object;

public class MessagesFilterClearButton : GPBehavior
{
	public GameObject buttonClearGroup;

	void OnClick()
	{
		NGUITools.SetActive(buttonClearGroup, true);
		AnimateTo.Target(buttonClearGroup, new Vector3(0.0f, buttonClearGroup.transform.localPosition.y, 0.0f), null,
						 0.2f, 0.0f,
						 "AnimateTo");
	}
}
