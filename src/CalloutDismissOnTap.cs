/*
 * Dismisses the linked callout as soon as this object is pressed, not on release.
 */
using UnityEngine;

class CalloutDismissOnTap : GPBehavior
{
	public Callout callout;

	private void OnPress(bool pressed)
	{
		if( pressed )
		{
			this.callout.Dismiss();
		}
	}
}
