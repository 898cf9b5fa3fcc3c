/*
 * Enters multiplayer after two guards: a blocking alert shows its message and stops the click, and
 * so does a missing data connection. Otherwise it sets the map to the local filter without an
 * explicit focus and transitions.
 */
using UnityEngine;

class MPButton : GPBehavior {
    void OnClick() {
        Alert alert = AlertAgent.alert;
        if (alert != null && alert.blocking) {
            GenericPopup.Show(alert.title, alert.text);
            return;
        }
        if (!Broker.NetConnectionOn) {
            GenericPopup.Show("OFFLINE", 
                              "This feature requires a data connection.");
            return;
        }
        GPLocationService.FocusIsExplicit = false;
        MapLogic.Filter = MapLogic.FilterType.Local;
        GameMode.TransitionToMP();
    }
}
