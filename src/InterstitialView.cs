/*
 * Element list for the interstitial screen, plus static slots a caller fills before pushing it:
 * the content key and the two button callbacks.
 */
#region Using Statements
using UnityEngine;

using System;
#endregion

public class InterstitialView : View
{
	public static new string[] view = new string[] { 
		"Asphalt Background Element", 
		"Top Border Element", 
		"Interstitial Title Element",
		"Bottom Border Element",
		"Interstitial Element",
	};
	
	public static string content;
	public static Action onPrimaryButton;
	/// <summary>
	/// A null value hides the secondary button; InterstitialLogic resets all three fields on
	/// destroy.
	/// </summary>
	public static Action onSecondaryButton;
}
