/*
 * Drives the map's filter menu: Toggle opens or closes a button group that slides from x 240 to 0
 * over 0.2 seconds and back out. Awake publishes the static instance that MPFilterSubButton closes
 * through and hooks the view's outro to hide the group. Start hides the group and reports the map
 * view visible, and OnDestroy reports it hidden. Opening is refused while a blocking alert is up
 * or while offline.
 */
using UnityEngine;

class MPFilterButton : GPBehavior {
    public GameObject buttonGroup;
    public MPSubFilterButton[] subFilters;
    bool isOpen;
    static public MPFilterButton instance = null;
    
    void Awake() {
        instance = this;
        ViewElement viewElement =
            NGUITools.FindInParents<ViewElement>(gameObject);
        viewElement.onBeginOutro += DisableButtonGroup;
    }
    
    void Start() {
        DisableButtonGroup();
        Messenger.OnMapViewVisible();
    }
    
    void OnDestroy() {
        Messenger.OnMapViewHidden();
    }
    
    public void Toggle() {
        if (isOpen) Close();
        else Open();
    }
    
    public void Open() {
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
        isOpen = true;
        // A Close made less than 0.2 seconds earlier still has a disable pending; cancelling it
        // keeps that call from hiding the group just opened.
        CancelInvoke("DisableButtonGroup");
        NGUITools.SetActive(buttonGroup, true);
        AnimateTo.Target(buttonGroup, new Vector3(0.0f, 0.0f, 0.0f), null, 
                         0.2f, 0.0f, "AnimateTo", null, 1.0f, false);
    }
    
    public void Close() {
        isOpen = false;
        float delay = 0.2f;
        int i;
        float time = delay;
        AnimateTo.Target(buttonGroup, new Vector3(240.0f, 0.0f, 0.0f), null, 
                         time, 0.0f, "AnimateTo", null, 1.0f, false);
        // Deactivates the group only once the slide-out, which uses the same 0.2 seconds, has
        // finished.
        Invoke("DisableButtonGroup", delay);
        // Sub-filters close as well; those already closed return at once.
        for (i = 0; i < subFilters.Length; ++i) subFilters[i].Close();
    }
    
    void DisableButtonGroup() {
        NGUITools.SetActive(buttonGroup, false);
    }
    
    void OnClick() {
        Toggle();
    }
}
