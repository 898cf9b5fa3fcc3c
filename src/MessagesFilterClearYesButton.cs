using System;

using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Closes the filter buttons and removes every message through MessageAgent.
/// </summary>
public class MessagesFilterClearYesButton : GPBehavior
{
	void OnClick()
	{
		MessagesFilterButton.instance.Close();
		MessageAgent.RemoveAllMessages();
	}
}
