/*
 * Removes the message through MessageAgent and tweens the row's parent to zero height, with
 * updateTable set so the table lays itself out again as the row shrinks.
 */
using System;

using UnityEngine;
using Object = UnityEngine.Object;

public class MessageItemDeleteButton : GPBehavior
{
	public MessageItem item;
	
	void OnClick()
	{
		MessageAgent.RemoveMessage(item.message);

		TweenScale ts = TweenScale.Begin(item.gameObject.transform.parent.gameObject, 0.2f, new Vector3(1.0f, 0.0f, 1.0f));
		ts.updateTable = true;
    }
}
