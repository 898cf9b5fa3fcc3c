using UnityEngine;


class DefaultErrorHandler : GPBehavior {
	public DefaultErrorHandler() {}

	void Awake() {
		// Each instance adds its own handler and removes it when the object goes away.
		WebAgent.HandleWebResults("error", new WebResultsHandler(OnError));
	}

	void OnDestroy() {
		WebAgent.UnHandleWebResults("error", new WebResultsHandler(OnError));
	}

	void OnError(object response, ref bool interrupt) {
		WaitIndicator.Off();
		if (ViewManager.AnyHasTag("MP")) {
			GenericPopup.Show("OFFLINE", "You need a data connection to play multiplayer.\n" +
				"Progress is saved on your mobile device.\n" +
				"You will return to the Main screen, and you may play single-player.");
		}
		else {
			GenericPopup.Show("OFFLINE", "This feature requires a data connection.");
		}
		
		// Removed on dismiss, so one popup triggers the return to Main once; a second error before then
		// does not add it again.
		GenericPopup.onDismiss -= OnErrorPopupDismissed;
		GenericPopup.onDismiss += OnErrorPopupDismissed;
	}

	void OnErrorPopupDismissed() {
		GenericPopup.onDismiss -= OnErrorPopupDismissed;
		GameMode.TransitionToMain();
	}
}
