/*
 * Fills one message row from a Message: the subject split on newlines into two title labels, the
 * body, a short date, and an icon sprite named after the lowercased message type. Clicking an
 * unread row marks it read through MessageAgent and recolors its background.
 */
using System;

using UnityEngine;
using Object = UnityEngine.Object;

public class MessageItem : GPBehavior
{
	public UISprite icon;
	public UILabel titleLine1;
	public UILabel titleLine2;
	public UILabel content;
	public UILabel time;
	public Color unReadColor = Color.white;
	public Color readColor = Color.white;

	public Message message { get; private set; }

	public void Initialize(Message message)
	{
		this.message = message;

		string[] titles = message.subject.Split('\n');
		titleLine1.text = titles[0];
		// Only the first two subject lines are shown; a one-line subject leaves the second label
		// empty.
		titleLine2.text = titles.Length > 1 ? titles[1] : "";

		content.text = message.message;
		time.text = message.createdAt.ToShortDateString();

		icon.spriteName = message.type.ToString().ToLower();
		SetBackgroundColor();
	}

	public void SetBackgroundColor()
	{
		GetComponent<UISlicedSprite>().color = message.read_flag ? readColor : unReadColor;
	}

	void OnClick()
	{
		if (message.read_flag) return;
		MessageAgent.MarkRead(message);
		SetBackgroundColor();
	}
}
