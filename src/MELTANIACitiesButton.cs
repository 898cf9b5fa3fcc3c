/*
 * Opens the cities map on tap. The first tap, while five or fewer cities are completed, shows an
 * interstitial instead, and its primary button replaces it with the cities view. Other taps push
 * the view directly. Both paths tag the view "SP Map", which the early return checks.
 */
using UnityEngine;
using System;

class MELTANIACitiesButton : GPBehavior {

	public MELTANIACitiesButton () {
	}
	
	/// <summary>
	/// Shows the MELTANIA cities view once per tap. It is skipped if that view is already on top.
	/// </summary>
	private void OnClick ()
	{
		MPFilterButton.instance.Close();
		
		if (ViewManager.TopHasTag("SP Map")) {
			return;
		}
		
		WaitIndicator.Off();

		ELMERIA.Config.BoolOption meltaniaCitiesInterstitialShown = ELMERIA.Config.GetBool("meltaniaCitiesInterstitialShown");
		if (!meltaniaCitiesInterstitialShown && ChallengeProgressTrackerAgent.GetCompletedCityCount() <= 5) {
			// Set before the push so that later taps skip the interstitial.
			meltaniaCitiesInterstitialShown.Value = true;
			
			InterstitialView.content = "MELTANIACities";
			InterstitialView.onPrimaryButton = OnInterstitialPrimaryButton;
			InterstitialView.onSecondaryButton = GameMode.TransitionToSP;
			ViewManager.Push(typeof(InterstitialView));
		} else {
			ViewManager.Push(typeof(MELTANIACitiesView));
			ViewManager.Tag("SP Map");
			Title.Text = "MELTANIA CITIES";
		}
	}
	
	private void OnInterstitialPrimaryButton ()
	{
		ViewManager.Replace(typeof(MELTANIACitiesView), null, false, null, ViewManager.Intent.Forward);
		ViewManager.Tag("SP Map");
		Title.Text = "MELTANIA CITIES";	
	}
}
