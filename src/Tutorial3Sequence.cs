/*
 * Walks through a steal and then an assist with the lead ball. Dismissing set1 starts the clock
 * and waits for any steal, which dismisses set2. That sets ShootingGame.Level to -106, shows set3
 * and waits for an assist whose ball spec is the lead spec. Dismissing set3 sets Level to -100 and
 * shows set4.
 */
using UnityEngine;

public class Tutorial3Sequence : GPBehavior {
    public GameObject set1;
    public GameObject set2;
    public GameObject set3;
	public GameObject set4;
    Callout set2Callout;
    Callout set3Callout;
	Ball.Spec leadBallSpec;
    
    void Awake() {
        set1.GetComponent<Callout>().onDismiss += OnDismissSet1;
        set2Callout = set2.GetComponent<Callout>();
        set2Callout.onDismiss += OnDismissSet2;
        set3Callout = set3.GetComponent<Callout>();
        set3Callout.onDismiss += OnDismissSet3;
		
		Item leadItem = ItemAgent.FindItemByCodeName("lead");
		leadBallSpec = BallTypes.ballSpecs[leadItem.id];
    }
    
    void OnDestroy() {
        Messenger.onAssist -= OnAssist;
		// Both handlers are removed here because the object may be destroyed while either step is
		// still waiting.
		Messenger.onSteal -= OnSteal;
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
        Messenger.onSteal += OnSteal;
    }
    
    void OnSteal(Ball ball, TargetTag targetTag) {
        set2Callout.Dismiss();
        Messenger.onSteal -= OnSteal;
    }
    
    void OnDismissSet2() {
        ShootingGame.Level = -106;
        NGUITools.SetActive(set3, true);
		Messenger.onAssist += OnAssist;
    }
    
    void OnAssist(Ball ball, TargetTag targetTag) {
        if(ball.spec == leadBallSpec) {
            Messenger.onAssist -= OnAssist;
            set3Callout.Dismiss();
        }
    }
    
    void OnDismissSet3() {
        ShootingGame.Level = -100;
        NGUITools.SetActive(set4, true);
    }
}
