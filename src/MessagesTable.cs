/*
 * Builds the message table from MessageAgent.Messages at Start, replacing whatever rows the table
 * had, and recolors every row when all messages are marked read.
 */
using System;

using UnityEngine;
using Object = UnityEngine.Object;

public class MessagesTable : MonoBehaviour
{
	public UITable table;
	public GameObject itemPrefab;

	void Awake()
	{
		MessageAgent.onMessagesReadAll += OnMessagesReadAll;
	}

	void OnDestroy()
	{
		MessageAgent.onMessagesReadAll -= OnMessagesReadAll;
	}

	/// <summary>
	/// Each row holds one MessageItem below it, added in Start.
	/// </summary>
	void OnMessagesReadAll()
	{
		foreach(Transform child in table.transform)
		{
			MessageItem mi = child.gameObject.GetComponentInChildren<MessageItem>();
			mi.SetBackgroundColor();
		}
	}

	void Start()
	{
		foreach(Transform child in table.transform)
		{
			Destroy(child.gameObject);
		}

		GameObject tableGo = table.gameObject;

		foreach(Message message in MessageAgent.Messages.Values)
		{
			GameObject entryGo = NGUITools.AddChild(tableGo, itemPrefab);
			// Set name such that reverse sorting employed by third-party Table script
			// can properly order them by oldest first
			entryGo.name = (int.MaxValue - message.id).ToString();
			MessageItem mi = entryGo.GetComponentInChildren<MessageItem>();
			mi.Initialize(message);
		}

		table.Reposition();
	}
}
