using System;

using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Enabled only while MessageAgent reports unread local messages; the state is set at Start and
/// after its own click. Clicking closes the filters and marks all messages read.
/// </summary>
public class MessagesFilterReadAllButton : GPBehavior
{
	void Start()
	{
		SetButtonState();
	}

	void SetButtonState()
	{
		gameObject.GetComponent<UIButton>().isEnabled = MessageAgent.localUnreadCount > 0;
	}

	void OnClick()
	{
		MessagesFilterButton.instance.Close();
		MessageAgent.MarkAllRead();
		SetButtonState();
	}
}
