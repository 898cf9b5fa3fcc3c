/*
 * Holds shared static game state: a lazily found camera object, the selected court, the current
 * promotion, the game mode, the active challenge trackers and a network flag. The two court
 * selections are kept in step, so setting either one also updates the other. The promotion setter
 * and the network getter raise their change callbacks only when the value actually changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


static class Broker {
	static GameObject gameCamera = null;
	public static GameObject GameCamera {
		get {
			// Find runs again whenever the cached reference compares null, which in Unity includes
			// a destroyed camera object.
			if (gameCamera == null) {
				gameCamera = GameObject.Find("Game Camera");
			}

			return gameCamera;
		}
	}


	// Status vars.

	static MapCourt selectedMapCourt;
	public static MapCourt SelectedMapCourt {
		get { return selectedMapCourt; }
		set {
			selectedMapCourt = value;
			// Mirror state to base class for client code against Court base class.
			selectedCourt = (selectedMapCourt != null ? selectedMapCourt.court : null);
		}
	}
	
	static Court selectedCourt;
	public static Court SelectedCourt {
		get { return selectedCourt; }
		set {
			selectedCourt = value;
			// Terminate any complex state requirements for MapCourt.
			selectedMapCourt = null;
		}
	}


	static Promotion currentPromotion;
	public static Promotion CurrentPromotion {
		get { return currentPromotion; }
		set {
			if (currentPromotion != value) {
				currentPromotion = value;
				if (Messenger.onPromotionChanged != null) { Messenger.onPromotionChanged(); }
			}
		}
	}


	public static GameObject jumbotron;


	public enum GameMode { None, SP, MP }
	public static GameMode gameMode;


    static ELMERIA.Config.BoolOption debugNetConnectionOn;
    static bool netConnectionOn;
    public static Action onNetConnectionStateChanged;

    public static bool NetConnectionOn {
        get {
            // The config option is fetched once, on the first read; after that the flag is
            // recomputed on every read.
            if (debugNetConnectionOn == null) {
                debugNetConnectionOn = ELMERIA.Config.GetBool("debugNetConnectionOn");
                netConnectionOn = (bool)debugNetConnectionOn;
            }
            var oldValue = netConnectionOn;
            var newValue = true;
			var alert = AlertAgent.alert;
            if (!(bool)debugNetConnectionOn || Application.internetReachability == NetworkReachability.NotReachable || (alert != null && alert.blocking)) {
                newValue = false;
            }

            // Only reading this property fires onNetConnectionStateChanged, so a change goes
            // unannounced until someone reads it.
            if (oldValue != newValue) {
                netConnectionOn = newValue;
                if (onNetConnectionStateChanged != null) { onNetConnectionStateChanged(); }
            }

            return netConnectionOn;
        }
    }





	public static List<ChallengeProgressTracker> currentChallenges;
}
