/*
 * Runs the primary or secondary callback stored on InterstitialView; when no callback is set, the
 * click just pops the current view.
 */
#region Using Statements
using UnityEngine;

using System;
#endregion

class InterstitialButton : GPBehavior
{
	public bool primary = true;
	
	void OnClick()
	{
		Action onButton = primary ? InterstitialView.onPrimaryButton : InterstitialView.onSecondaryButton;
		if( onButton != null ) onButton();
		else ViewManager.Pop();
	}
}
