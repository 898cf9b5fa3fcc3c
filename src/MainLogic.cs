/*
 * Logs the client version, device type and camera control choice at start, and fires the "Main"
 * visible effect event on the game camera. ToggleCrownGlare alternates the crown glare between
 * Begin and Stop.
 */
using UnityEngine;

class MainLogic : GPBehavior {
    public RandomGlare crownGlare;
    bool crownGlarePlaying;
    
    void Start() {
        Debug.Log("MELTANIA: KotC2 Version " + ClientVersion.GetVersion() + 
                  " running on Device.Type " + Device.Type);
        Debug.Log("ShootingGame will use CameraControl Type " + 
                  CameraControlSelector.Select());
        EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Visible,
                                    "Main", 0);
    }
    
    void ToggleCrownGlare() {
        bool on = true;
        if (crownGlarePlaying) {
            crownGlare.Stop();
        }
        else {
            crownGlare.Begin();
        }
        // With on fixed to true, the != flips the flag, e.g. false becomes true.
        crownGlarePlaying = crownGlarePlaying != on;
    }
}
