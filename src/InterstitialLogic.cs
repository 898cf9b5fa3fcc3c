/*
 * Fills the interstitial's labels from StringTable keys built from InterstitialView.content. It
 * hides the secondary button when there is no secondary callback, and clears the shared
 * InterstitialView fields when destroyed.
 */
#region Using Statements
using UnityEngine;
#endregion

class InterstitialLogic : GPBehavior
{
	public UILabel content;
	public UILabel primaryButtonLabel;
	public GameObject secondaryButton;
	public UILabel secondaryButtonLabel;
	
	void Start()
	{
		// Each key is a prefix plus content, e.g. content "Welcome" gives "interstitialWelcome"; a
		// missing key leaves that label's existing text.
		string value;
		
		// Content
		if( StringTable.TryGetValue( "interstitial"+InterstitialView.content, out value ) ) content.text = value;
		
		// Primary Button
		if( StringTable.TryGetValue( "interstitialPrimaryButton"+InterstitialView.content, out value ) ) primaryButtonLabel.text = value;

		if( InterstitialView.onSecondaryButton != null )
		{
			// Secondary Button
			if( StringTable.TryGetValue( "interstitialSecondaryButton"+InterstitialView.content, out value ) ) secondaryButtonLabel.text = value;
		}
		else NGUITools.SetActive( secondaryButton, false );
	}
	
	/// <summary>
	/// Clearing here means the next interstitial starts with no content or callbacks left over from
	/// this one.
	/// </summary>
	void OnDestroy()
	{
		// Clean up the external references
		InterstitialView.content = null;
		InterstitialView.onPrimaryButton = null;
		InterstitialView.onSecondaryButton = null;
	}
}
