/*
 * Keeps the button enabled only while MessageAgent.messagesCount exceeds the number held in
 * MessageAgent.Messages, and rechecks on each change. Clicking closes the filters and asks
 * MessagesLogic to load more.
 */
using System;

using UnityEngine;
using Object = UnityEngine.Object;

public class MessagesFilterMoreButton : GPBehavior
{
	void Start()
	{
		MessageAgent.onMessagesChanged += OnMessagesChanged;
		SetButtonState();
    }

	/// <summary>
	/// Unsubscribe so the static event stops calling this button once it is destroyed.
	/// </summary>
	void OnDestroy()
	{
		MessageAgent.onMessagesChanged -= OnMessagesChanged;
    }

	void SetButtonState()
	{
		gameObject.GetComponent<UIButton>().isEnabled = MessageAgent.messagesCount > MessageAgent.Messages.Values.Count;
	}

	void OnClick()
	{
		MessagesFilterButton.instance.Close();
		MessagesLogic.RequestData();
	}

	void OnMessagesChanged()
	{
		SetButtonState();
    }
}
