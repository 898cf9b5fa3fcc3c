using UnityEngine;


class LocationServiceErrorHandler : GPBehavior {
	public LocationServiceErrorHandler() {}

	/// <summary>
	/// Subscriptions are never removed, so a destroyed instance stays registered.
	/// </summary>
	void Awake() {
		Messenger.onLocationServiceDisabled += OnDisabled;
		GPLocationService.onStatusChanged += OnLocationStatusChanged;
	}

	void OnDisabled() {
		if (ViewManager.AnyHasTag("MP")) {
			GenericPopup.Show("LOCATION SERVICE", "You need location services to play multiplayer.\n" +
				"You will return to the Main screen, and you may play single-player.");
		}
		else {
			GenericPopup.Show("LOCATION SERVICE", "This feature requires location services.");
		}
		
		// Each popup adds the dismiss handler once, and it removes itself when called.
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
