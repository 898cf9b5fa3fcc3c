/*
 * Closes the results view and decides where to go next. OnClick pauses the screen flow and pops
 * back to the "ResultsView" tag; OnPopped then reverses the camera's court outro and shows either
 * an interstitial, the favorite team picker or the previous view. Players without a favorite team
 * go to the picker after an MP court, or through the RoadShow interstitial first once the SP
 * tutorial is complete. Others on an SP court may get the Division or SPCompleted interstitial,
 * each marked as shown in config so that it appears at most once.
 */
using System;
using UnityEngine;

class ResultsCloseButton
	: GPBehavior
{
	void OnClick()
	{
		ScreenFlow.Pause();
		Action action = OnPopped;
		ViewManager.Pop(tag: "ResultsView", skipIntermediate: false, onPopped: action);		
	}

	private void OnPopped()
	{
		Messenger.OnTransitionToMapStart();
		Messenger.OnTransitionToMapEnd();

		AnimationState clipState = Broker.GameCamera.animation["courtOutro"];
		// A negative speed from normalized time 1 plays the clip backward from its end, at 1.5
		// times normal speed.
		clipState.speed = -1.5f;
		clipState.normalizedTime = 1.0f;
		Broker.GameCamera.animation.Play("courtOutro");

		// Navigate to the favorite team select screen on the first MP court if the user doesn't have a favorite team yet.
		bool showFavoriteTeam = false, willShowInterstitial = false;
		if (PlayerAgent.LocalPlayer.favorite_team == 0)
		{
			if (Broker.SelectedCourt != null && Broker.SelectedCourt.IsMPCourt)
			{
				showFavoriteTeam = true;
			}
			else if (SPTutorialLogic.IsCompleted)
			{
				// If user just finished SP tutorial, show roadshow teaser before reaching favorite team
				InterstitialView.onPrimaryButton = ShowFavoriteTeam;
				InterstitialView.content = "RoadShow";
				willShowInterstitial = true;
			}
		}
		else if (Broker.SelectedCourt != null && !Broker.SelectedCourt.IsMPCourt)
		{
			// Navigate to the division intro.
			var divisionInterstitialShown = ELMERIA.Config.GetBool("divisionInterstitialShown");
			var spCompletedInterstitialShown = ELMERIA.Config.GetBool("spCompletedInterstitialShown");
			if (!divisionInterstitialShown && SPDivisionAgent.IsAnyDivisionUnlocked())
			{
				// The flag is set before showing, and Division is checked before SPCompleted, so
				// at most one of them appears per close.
				divisionInterstitialShown.Value = true;
				InterstitialView.content = "Division";
				willShowInterstitial = true;
			}
			else if (!spCompletedInterstitialShown && SPCityAgent.AreAllCitiesCompleted())
			{
				spCompletedInterstitialShown.Value = true;
				InterstitialView.content = "SPCompleted";
				willShowInterstitial = true;
			}
		}

		if (willShowInterstitial)
		{
			// For the RoadShow case, onPrimaryButton was set to ShowFavoriteTeam, so the picker
			// follows the interstitial.
			ViewManager.Replace(typeof(InterstitialView));
		}
		else if (showFavoriteTeam)
		{
			ShowFavoriteTeam();
		}
		else
		{
			ViewManager.Pop();
		}

		// The active tutorial is reset whichever branch was taken.
		SPTutorialLogic.activeTutorial = SPTutorialLogic.TutorialType.None;
	}

	private void ShowFavoriteTeam()
	{
		ViewManager.Replace(typeof(TutorialFavoriteTeamView));
		ViewManager.Tag("FavoriteTeam");
	}
}
