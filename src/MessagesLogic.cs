/*
 * Loads messages through MessageAgent and switches between the table view and the empty view as
 * results arrive. Each request asks for the messages already held plus one more page of
 * maxMessages, and the wait indicator stays on until onMessagesChanged fires. View replacements
 * wait in coroutines until ViewManager is idle. RequestData is reached statically through the
 * instance set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Object = UnityEngine.Object;

public class MessagesLogic : GPBehavior
{
	public UILabel noMessagesLabel;
	public UILabel countMessages;
	ELMERIA.Config.IntOption maxMessages;

	static MessagesLogic instance;

	void Awake()
	{
		instance = this;
		maxMessages = ELMERIA.Config.GetInt("maxMessages");
    }

	void Start()
	{
		noMessagesLabel.enabled = false;
		countMessages.enabled = false;

		MessageAgent.onMessagesChanged += OnMessagesChanged;
		RequestInstanceData();
    }

	void OnDestroy()
	{
		MessageAgent.onMessagesChanged -= OnMessagesChanged;
		// Clearing the shared list makes the next visit start again from the first page.
		MessageAgent.Messages.Clear();

		WaitIndicator.Off();
	}

	void RequestInstanceData()
	{
		WaitIndicator.On();
		Hashtable payload = new Hashtable();
		// For example, with 20 held and maxMessages at 20, this requests 40, so the result grows
		// the list rather than paging.
		payload["maxResults"] = MessageAgent.Messages.Values.Count + maxMessages.Value;
		MessageAgent.RequestMessages(payload);
	}

	public static void RequestData()
	{
		// Switching to the empty view first means the table view, when results bring it back, is
		// rebuilt from the new list.
		instance.StartCoroutine(instance.ReplaceWithNoTable());
		instance.RequestInstanceData();
	}

	void OnMessagesChanged()
	{
		WaitIndicator.Off();

		int messageCount = MessageAgent.Messages.Values.Count;

		if(messageCount == 0)
		{
			noMessagesLabel.enabled = true;
			countMessages.enabled = false;

			StartCoroutine(ReplaceWithNoTable());
		}
		else
		{
			noMessagesLabel.enabled = false;
			countMessages.enabled = true;

			// With at most one page in total every message is shown; otherwise the label reads,
			// for example, "20 OF 57 MESSAGES".
			countMessages.text = MessageAgent.messagesCount <= maxMessages.Value ? "ALL MESSAGES" : string.Format("{0} OF {1} MESSAGES", messageCount, MessageAgent.messagesCount);

			StartCoroutine(ReplaceWithTable());
		}
    }

	IEnumerator ReplaceWithTable()
	{
		while(ViewManager.IsBusy())
			yield return ViewManager.WaitForIdle();
		
		ViewManager.Replace(typeof(MessagesTableView));
	}

	IEnumerator ReplaceWithNoTable()
	{
		while(ViewManager.IsBusy())
			yield return ViewManager.WaitForIdle();

		ViewManager.Replace(typeof(MessagesView));
	}
}
