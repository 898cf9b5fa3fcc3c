/*
 * Logs the client version and device type at start and shows "Version " followed by the version
 * string on a label.
 */
using UnityEngine;

class Version : GPBehavior {
    public UILabel label;
    
    void Start() {
        string version = ClientVersion.GetVersion();
        Debug.Log("MELTANIA: KotC2 Version " + version);
        label.text = "Version " + version;
        Debug.Log("Running on Device.Type " + Device.Type);
    }
}
