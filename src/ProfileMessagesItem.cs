using UnityEngine;

class ProfileMessagesItem
	: GPBehavior
{
	public UILabel label;
	public Color noUnreadColor = Color.white, unReadColor = Color.white;

	void Start()
	{
		// Initialize the text at runtime based on the number of unread messages.
		label.text = "MESSAGES ";
		if (MessageAgent.newMessagesCounter > 0)
		{
			// With 3 unread the label reads "MESSAGES  ( 3 )", with two spaces because the base
			// text ends in one.
			label.text += " ( " + MessageAgent.newMessagesCounter.ToString() + " )";
			// A UISlicedSprite child is required.
			gameObject.GetComponentInChildren<UISlicedSprite>().color = unReadColor;
		}
		else
		{
			gameObject.GetComponentInChildren<UISlicedSprite>().color = noUnreadColor;
		}
	}
}
