/*
 * Runs five callouts in order, with set1 visible from the start and no clock call in Start. The
 * first assist dismisses set1, which shows set2 and sets Level to -105, and the next assist
 * dismisses set2, which shows set3. A made moneyball shot dismisses set3, which stops the clock,
 * shows set4 and sets Level to -100. Dismissing set4 restarts the clock and shows set5.
 */
using UnityEngine;

public class Tutorial4Sequence : GPBehavior {
    public GameObject set1;
    public GameObject set2;
    public GameObject set3;
    public GameObject set4;
    public GameObject set5;
    Callout set1Callout;
    Callout set2Callout;
    Callout set3Callout;
    Callout set4Callout;
	Ball.Spec moneyBallSpec;
    
    void Awake() {
        set1Callout = set1.GetComponent<Callout>();
        set1Callout.onDismiss += OnDismissSet1;
        set2Callout = set2.GetComponent<Callout>();
        set2Callout.onDismiss += OnDismissSet2;
        set3Callout = set3.GetComponent<Callout>();
        set3Callout.onDismiss += OnDismissSet3;
        set4Callout = set4.GetComponent<Callout>();
        set4Callout.onDismiss += OnDismissSet4;

		Item moneyItem = ItemAgent.FindItemByCodeName("moneyball");
		moneyBallSpec = BallTypes.ballSpecs[moneyItem.id];
    }
    
    void OnDestroy() {
        // Two separate assist handlers keep the two assist steps apart, since each removes only
        // itself; all handlers are removed here in case a step is still waiting.
        Messenger.onAssist -= OnSet1Assist;
        Messenger.onAssist -= OnSet2Assist;
        Messenger.onShotMade -= OnShotMade;
    }
    
    void Start() {
        NGUITools.SetActive(set2, false);
        NGUITools.SetActive(set3, false);
		NGUITools.SetActive(set4, false);
        NGUITools.SetActive(set5, false);
		
		Messenger.onAssist += OnSet1Assist;
    }
    
    void OnSet1Assist(Ball ball, TargetTag targetTag) {
        Messenger.onAssist -= OnSet1Assist;
        set1Callout.Dismiss();
    }
    
    void OnDismissSet1() {
        NGUITools.SetActive(set2, true);
        Messenger.onAssist += OnSet2Assist;
		ShootingGame.Level = -105;
    }
    
    void OnSet2Assist(Ball ball, TargetTag targetTag) {
        Messenger.onAssist -= OnSet2Assist;
        set2Callout.Dismiss();
    }
    
    void OnDismissSet2() {
        NGUITools.SetActive(set3, true);
        Messenger.onShotMade += OnShotMade;
    }
    
    void OnShotMade(Ball ball, TargetTag targetTag) {
        // Shots with other balls leave this handler subscribed until a moneyball scores.
        if(ball.spec == moneyBallSpec) {
            Messenger.onShotMade -= OnShotMade;
            set3Callout.Dismiss();
        }
    }
    
    void OnDismissSet3() {
		ShotClock.StopClock();
        NGUITools.SetActive(set4, true);
        ShootingGame.Level = -100;
    }

    void OnDismissSet4() {
		ShotClock.StartClock();
        NGUITools.SetActive(set5, true);
    }
}
