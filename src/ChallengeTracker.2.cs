/*
 * Concrete challenge trackers that turn game events into progress through the base helpers
 * SimpleProgress, ResetProgress and Completed. The streak tracker subscribes to its own events and
 * resets on any event that breaks the streak; the others receive one event through OnProgress.
 */
using System;
using UnityEngine;

internal class ChallengeTrackerNoArgEvent : ChallengeTracker {
    public ChallengeTrackerNoArgEvent() {
    }

    public override void OnProgress() {
        SimpleProgress(1);
    }
}

internal class ChallengeTrackerNoBaskets : ChallengeTrackerShotEvent {
    public ChallengeTrackerNoBaskets() {
    }

    /// <summary>
    /// Invoke delays by param0 seconds; if no shot event arrives within that time, Completed runs.
    /// </summary>
    protected override void ConfigureChallengeTracker() {
        float time = challengeProgressTracker.param0;
        Invoke("Completed", time);
    }

    protected override void DeactivateChallengeTracker() {
        CancelInvoke("Completed");
    }

    /// <summary>
    /// Each shot event restarts the countdown, so completion needs param0 seconds in a row with no
    /// event.
    /// </summary>
    public override void OnProgress(Ball ball, TargetTag targetTag) {
        CancelInvoke("Completed");
        float time = challengeProgressTracker.param0;
        Invoke("Completed", time);
    }
}

internal class ChallengeTrackerPrizeWon : ChallengeTrackerIntEvent {
    public ChallengeTrackerPrizeWon() {
    }

    /// <summary>
    /// With a "fail" extra param, the challenge completes only in a round that reports zero prizes;
    /// a nonzero count changes nothing.
    /// </summary>
    public override void OnProgress(int count) {
        if (!challengeObj.HasExtraParam("fail")) {
            SimpleProgress(count);
        } else {
            if (count == 0) {
                Completed(); // Successful this round if no prizes are won.
            } else {
                // Failed.
            }
        }
    }
}

internal class ChallengeTrackerShotEvent : ChallengeTracker {
    public ChallengeTrackerShotEvent() {
    }

    public override void OnProgress(Ball ball, TargetTag targetTag) {
        // Only TargetHit challenges filter by tag; every other type counts the event whatever its
        // tag.
        if ((challengeObj.challenge_type == Challenge.Type.TargetHit) &&(targetTag != challengeObj.target_tag)) {
            return;
        }
        // With a "ballCode" param, only shots with a ball whose code_name matches count.
        if (challengeObj.HasExtraParam("ballCode")) {
            if (ball.spec.item.code_name == (string)challengeObj.extra_params["ballCode"]) {
                SimpleProgress(1);
            }
        } else {
            SimpleProgress(1);
        }
    }
}
internal class ChallengeTrackerStreak : ChallengeTracker{
    private Challenge.Type streakType = Challenge.Type.None;
    private TargetTag streakTarget = TargetTag.Missed;

    /// <summary>
    /// Subscribes at construction to made shots, assists, steals, active hits and misses, so every
    /// shot outcome either extends or breaks the streak.
    /// </summary>
    private ChallengeTrackerStreak() {
        Messenger.onShotMade    += OnShotMade;
        Messenger.onAssist      += OnPass;
        Messenger.onSteal       += OnPass;

        Messenger.onHitActive   += OnOther;
        Messenger.onMissed      += OnOther;
    }

    protected override void ConfigureChallengeTracker() {
        streakType = challengeObj.challenge_type;
        streakTarget = challengeObj.target_tag;
    }

    protected override void DeactivateChallengeTracker() {
        Messenger.onShotMade  -= OnShotMade;
        Messenger.onAssist    -= OnPass;
        Messenger.onSteal     -= OnPass;

        Messenger.onHitActive -= OnOther;
        Messenger.onMissed    -= OnOther;
    }

    /// <summary>
    /// A made shot extends a ShotMade streak and breaks any other streak type.
    /// </summary>
    void OnShotMade(Ball ball, TargetTag targetTag) {
        if (streakType == Challenge.Type.ShotMade)
            SimpleProgress(1);
        else
            ResetProgress();
    }

    /// <summary>
    /// Assists and steals extend only a TargetHit streak whose tag matches; anything else resets
    /// progress.
    /// </summary>
    void OnPass(Ball ball, TargetTag targetTag) {
        if (streakType == Challenge.Type.TargetHit && targetTag == streakTarget)
            SimpleProgress(1);
        else
            ResetProgress();
    }

    void OnOther(Ball ball, TargetTag targetTag) {
        ResetProgress();
    }
}
