/*
 * Guides the player through an assist and then a slam dunk. Dismissing set1 starts the clock and
 * shows set2, and any assist dismisses set2, which shows set3. A made shot with the slamdunk ball
 * dismisses set3, which sets ShootingGame.Level to -100 and shows set4. Each event handler
 * unsubscribes itself once its step is done.
 */
using UnityEngine;

public class Tutorial2Sequence : GPBehavior {
    public GameObject set1;
    public GameObject set2;
    public GameObject set3;
	public GameObject set4;
    Callout set2Callout;
    Callout set3Callout;
	Ball.Spec slamDunkSpec;
    
    void Awake() {
        set1.GetComponent<Callout>().onDismiss += OnDismissSet1;
        set2Callout = set2.GetComponent<Callout>();
        set2Callout.onDismiss += OnDismissSet2;
        set3Callout = set3.GetComponent<Callout>();
        set3Callout.onDismiss += OnDismissSet3;
		
		Item slamItem = ItemAgent.FindItemByCodeName("slamdunk");
		// Looked up once, so OnShotMade can compare ball specs by reference.
		slamDunkSpec = BallTypes.ballSpecs[slamItem.id];
    }
    
    void OnDestroy() {
        Messenger.onAssist -= OnAssist;
        Messenger.onShotMade -= OnShotMade;
    }
    
    void Start() {
        NGUITools.SetActive(set2, false);
        NGUITools.SetActive(set3, false);
        NGUITools.SetActive(set4, false);
        ShotClock.StopClock();
    }
    
    void OnDismissSet1() {
        ShotClock.StartClock();
        NGUITools.SetActive(set2, true);
        Messenger.onAssist += OnAssist;
    }
    
    void OnAssist(Ball ball, TargetTag targetTag) {
        set2Callout.Dismiss();
        Messenger.onAssist -= OnAssist;
    }
    
    void OnDismissSet2() {
        NGUITools.SetActive(set3, true);
        Messenger.onShotMade += OnShotMade;
    }
    
    void OnShotMade(Ball ball, TargetTag targetTag) {
        // Made shots with other balls are ignored, and the handler stays subscribed.
        if(ball.spec == slamDunkSpec) {
            Messenger.onShotMade -= OnShotMade;
            set3Callout.Dismiss();
        }
    }
    
    void OnDismissSet3() {
        ShootingGame.Level = -100;
        NGUITools.SetActive(set4, true);
    }
}
