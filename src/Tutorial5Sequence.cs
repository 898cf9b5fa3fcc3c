/*
 * Teaches streaks through five callouts with no shot-clock calls. set0 shows first, and the first
 * made shot dismisses it. set1 then waits until the streak level is exactly 1, set2 until an
 * all-star streak starts, and set3 until one empties; each dismissal shows the next set, ending
 * with set4. Every listener subscribes when its callout appears and unsubscribes itself once
 * triggered.
 */
using UnityEngine;

public class Tutorial5Sequence : GPBehavior {
    public GameObject set0;
    public GameObject set1;
    public GameObject set2;
	public GameObject set3;
	public GameObject set4;
    Callout set0Callout;
    Callout set1Callout;
    Callout set2Callout;
    Callout set3Callout;
    
    void Awake() {
        set0Callout = set0.GetComponent<Callout>();
        set0Callout.onDismiss += OnDismissSet0;
        set1Callout = set1.GetComponent<Callout>();
        set1Callout.onDismiss += OnDismissSet1;
        set2Callout = set2.GetComponent<Callout>();
        set2Callout.onDismiss += OnDismissSet2;
        set3Callout = set3.GetComponent<Callout>();
        set3Callout.onDismiss += OnDismissSet3;
    }
    
    void OnDestroy() {
        // All four listeners are removed, since destruction can come at any step; removing an
        // absent handler has no effect.
        Messenger.onShotMade -= OnShotMade;
        Messenger.onStreakChanged -= OnStreakChanged;
        Messenger.onAllStarStreakStart -= OnAllStarStreakStart;
        Messenger.onAllStarStreakEmpty -= OnAllStarStreakEmpty;
    }
    
    void Start() {
        NGUITools.SetActive(set1, false);
        NGUITools.SetActive(set2, false);
		NGUITools.SetActive(set3, false);
        NGUITools.SetActive(set4, false);

		Messenger.onShotMade += OnShotMade;
    }
    
    void OnShotMade(Ball ball, TargetTag targetTag) {
        set0Callout.Dismiss();
        Messenger.onShotMade -= OnShotMade;
    }
    
    void OnDismissSet0() {
        Messenger.onStreakChanged += OnStreakChanged;
        NGUITools.SetActive(set1, true);
    }
    
    void OnStreakChanged() {
        // This is an equality check, so a change that skips level 1 leaves set1 waiting.
        if(Scorekeeper.score.streakLevel == 1) {
            Messenger.onStreakChanged -= OnStreakChanged;
            set1Callout.Dismiss();
        }
    }
    
    void OnDismissSet1() {
        NGUITools.SetActive(set2, true);
        Messenger.onAllStarStreakStart += OnAllStarStreakStart;
    }
    
    void OnAllStarStreakStart() {
        Messenger.onAllStarStreakStart -= OnAllStarStreakStart;
        set2Callout.Dismiss();
    }
    
    void OnDismissSet2() {
        Messenger.onAllStarStreakEmpty += OnAllStarStreakEmpty;
        NGUITools.SetActive(set3, true);
    }
    
    void OnAllStarStreakEmpty() {
        Messenger.onAllStarStreakEmpty -= OnAllStarStreakEmpty;
        set3Callout.Dismiss();
    }
    
    void OnDismissSet3() {
        NGUITools.SetActive(set4, true);
    }
}
