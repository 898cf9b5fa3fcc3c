/*
 * Runs a three-step tutorial of callouts. The shot clock is stopped until set1 is dismissed, and
 * then the first made shot dismisses set2. That stops the clock again and shows set3, and
 * dismissing set3 restarts the clock. Awake keeps only the callout that matches the camera control
 * type.
 */
using UnityEngine;

public class Tutorial1Sequence : GPBehavior {
    public GameObject touchCallout;
	public GameObject gyroCallout;
    public GameObject set1;
    public GameObject set2;
    public GameObject set3;
    Callout set2Callout;
    
    void Awake() {
        set1.GetComponent<Callout>().onDismiss += OnDismissSet1;
        set2Callout = set2.GetComponent<Callout>();
        set2Callout.onDismiss += OnDismissSet2;
        set3.GetComponent<Callout>().onDismiss += OnDismissSet3;
        
        if(ShootingGame.Instance.controls.cameraControl is TouchCameraControl) {
			Destroy(gyroCallout);
		} else {
			Destroy(touchCallout);
		}
    }
    
    void OnDestroy() {
        // Removing a handler that is not subscribed does nothing, so this is correct at any step.
        Messenger.onShotMade -= OnShotMade;
    }

    void Start() {
        NGUITools.SetActive(set2, false);
        NGUITools.SetActive(set3, false);
        ShotClock.StopClock();
    }

    void OnDismissSet1() {
        ShotClock.StartClock();
        NGUITools.SetActive(set2, true);
        Messenger.onShotMade += OnShotMade;
    }

    void OnShotMade(Ball ball, TargetTag targetTag) {
        set2Callout.Dismiss();
        Messenger.onShotMade -= OnShotMade;
    }

    void OnDismissSet2() {
        ShotClock.StopClock();
        NGUITools.SetActive(set3, true);
    }

    void OnDismissSet3() {
        ShotClock.StartClock();
    }
}
