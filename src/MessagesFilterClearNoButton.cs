using System;

using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Declines clearing by closing the filter buttons, which also slides away and hides the confirm
/// group.
/// </summary>
public class MessagesFilterClearNoButton : GPBehavior
{
	void OnClick()
	{
		MessagesFilterButton.instance.Close();
	}
}
