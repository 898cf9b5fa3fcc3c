using UnityEngine;


class DefaultErrorHandler : GPBehavior {
	public DefaultErrorHandler() {}

	void Awake() {
		// Each instance adds its own handler; nothing removes it when the object goes away.
		WebAgent.HandleWebResults("error", new WebResultsHandler(OnError));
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
		
		// Removed on dismiss, so one popup triggers the return to Main once.
		GenericPopup.onDismiss += OnErrorPopupDismissed;
	}

	void OnErrorPopupDismissed() {
		GenericPopup.onDismiss -= OnErrorPopupDismissed;
		GameMode.TransitionToMain();
	}
}
