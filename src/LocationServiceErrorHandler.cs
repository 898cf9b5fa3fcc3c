using UnityEngine;


class LocationServiceErrorHandler : GPBehavior {
	public LocationServiceErrorHandler() {}

	/// <summary>
	/// Subscriptions are removed in OnDestroy, so a destroyed instance does not stay registered.
	/// </summary>
	void Awake() {
		Messenger.onLocationServiceDisabled += OnDisabled;
		GPLocationService.onStatusChanged += OnLocationStatusChanged;
	}

	void OnDestroy() {
		Messenger.onLocationServiceDisabled -= OnDisabled;
		GPLocationService.onStatusChanged -= OnLocationStatusChanged;
	}

	void OnDisabled() {
		if (ViewManager.AnyHasTag("MP")) {
			GenericPopup.Show("LOCATION SERVICE", "You need location services to play multiplayer.\n" +
				"You will return to the Main screen, and you may play single-player.");
		}
		else {
			GenericPopup.Show("LOCATION SERVICE", "This feature requires location services.");
		}
		
		// The dismiss handler is added once however many popups come before it, and it removes
		// itself when called.
		GenericPopup.onDismiss -= OnPopupDismissed;
		GenericPopup.onDismiss += OnPopupDismissed;
	}

	void OnTimeout() {
		if (ViewManager.AnyHasTag("MP")) {
			GenericPopup.Show("LOCATION SERVICE", "Your location could not be determined.\n" +
				"You will return to the Main screen, and you may play single-player.");
		}
		else {
			GenericPopup.Show("LOCATION SERVICE", "Your location could not be determined.");
		}
		
		GenericPopup.onDismiss -= OnPopupDismissed;
		GenericPopup.onDismiss += OnPopupDismissed;
	}
	
	void OnPopupDismissed() {
		GenericPopup.onDismiss -= OnPopupDismissed;

		// The service is stopped before leaving so it cannot raise another timeout popup.
		GPLocationService.StopService();
		GameMode.TransitionToMain();
	}

	void OnLocationStatusChanged(GPLocationService.Status oldStatus, GPLocationService.Status newStatus) {
		// Only a change to Timeout counts here; disabling arrives through Messenger.
		if (newStatus == GPLocationService.Status.Timeout) {
			OnTimeout();
		}
	}
}
