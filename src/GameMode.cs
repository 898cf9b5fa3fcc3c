using UnityEngine;
using System;


public static class GameMode {
	// Switch between the MapViews, depending on the current mode.
	// ** Should only be used if the MapView is on the top or the Login view on top of it. **
	
	public static void TransitionToSP() {
		// pre-loading! (SP Mode)
		if (SPMapLogic.instance && !ViewManager.TopHasTag("SP")) {
			SPMapLogic.instance.OnTransitionToSPFromMELTANIACourts();
		}
		
		// Show Welcome Screen first
		ELMERIA.Config.BoolOption spWelcomeShown = ELMERIA.Config.GetBool("spWelcomeShown");
		// The welcome shows once, and only before tutorial level 1 is done; its button re-enters
		// this method to finish the switch.
		if (SPTutorialLogic.IsLevelCompleted(1) == false && (bool) spWelcomeShown == false) {
			spWelcomeShown.Value = true; // mark it as shown
			InterstitialView.content = "SPWelcome";
			InterstitialView.onPrimaryButton = TransitionToSP;
			ViewManager.Push(typeof(InterstitialView));
			
			// it's SP, so make sure anything after this tagged as so.
			ViewManager.Tag("SP");
			return;
		}
		
		Broker.gameMode = Broker.GameMode.SP;
		MapLogic.DestroySpace();
		GPLocationService.StopService();
		
		// Fast-forward to SP Map
		var target = SPMapView.view;
		// The existing MP or SP view is replaced so switching modes does not stack map views.
		if (ViewManager.AnyHasTag("MP")) {
			ViewManager.Replace(target, "MP");
		}
		else if (ViewManager.AnyHasTag("SP")) {
			ViewManager.Replace(target, "SP");
		}
		else {
			ViewManager.Push(target);
		}

		ViewManager.Tag("SP");
	}
	
	public static void TransitionToMP() {
		var alert = AlertAgent.alert;
		if (alert != null && alert.blocking) {
			GenericPopup.Show(alert.title, alert.text);
			return;
		}
		// The blocking alert check comes first so its own message is shown, not the generic
		// offline one.
		if (!Broker.NetConnectionOn) {
			GenericPopup.Show("OFFLINE", "This feature requires a data connection.");
			return;
		}
		
		// Pending results are resubmitted before the map space is destroyed and rebuilt.
		ResultsAgent.ResubmitData();
		MapLogic.DestroySpace();
		
		// Instantiate the MP start map space
		var mpSpace = ResourcesAgent.Load("Spaces/MP Map Space") as GameObject;
		GameObject.Instantiate(mpSpace);
		
		// When a login is shown, the transition finishes only after the login flow ends.
		if (LoginLogic.ShowLogin(LoginLogic.Context.MPButton)) {
			LoginLogic.onLeaveFlow = CompleteTransitionToMP;
		}
		else {
			CompleteTransitionToMP();
		}
	}
		
	static void CompleteTransitionToMP() {		
		ELMERIA.Config.BoolOption mpWelcomeShown = ELMERIA.Config.GetBool("mpWelcomeShown");
		// Same once-only welcome as SP, and either button can lead on to MP or SP.
		if (SPTutorialLogic.IsLevelCompleted(1) == false && (bool) mpWelcomeShown == false) {
			mpWelcomeShown.Value = true; // mark it as shown
			InterstitialView.content = "MPWelcome";
			InterstitialView.onPrimaryButton = TransitionToMP;
			InterstitialView.onSecondaryButton = TransitionToSP;
			if (ViewManager.AnyHasTag("LoginView")) {
				ViewManager.Replace(typeof(InterstitialView), "LoginView");
				ViewManager.Tag("MP");
			}
			else {
				ViewManager.Push(typeof(InterstitialView));
				ViewManager.Tag("MP");
			}
			return;
		}
		
		Broker.gameMode = Broker.GameMode.MP;
		
		// Fast-forward to MP Map
		if (ViewManager.AnyHasTag("LoginView")) {
			ViewManager.Replace(typeof(MPMapView), "LoginView");
		}
		else if (ViewManager.AnyHasTag("MP")) {
			ViewManager.Replace(MPMapView.view, "MP");
		}
		else if (ViewManager.AnyHasTag("SP")) {
			ViewManager.Replace(MPMapView.view, "SP");
		}
		else {
			ViewManager.Push(typeof(MPMapView));
		}
		ViewManager.Tag("MP");
	}
	
	public static void TransitionToMain() {
		// Inside a game, the court outro is played backwards from its end at 1.5x speed.
		if (ShootingGame.Instance != null) {
			Messenger.OnTransitionToMapStart();
			Messenger.OnTransitionToMapEnd();
			
			AnimationState courtOutro = Broker.GameCamera.animation["courtOutro"];
			courtOutro.speed = -1.5f;
			courtOutro.normalizedTime = 1f;
			Broker.GameCamera.animation.Play("courtOutro");
		}
		
		Broker.gameMode = Broker.GameMode.None;
		MapLogic.DestroySpace();
		// A tag that matches no view, so this replaces without a tagged anchor.
		ViewManager.Replace(typeof(MainView), "NonExistentTag");
	}
}
