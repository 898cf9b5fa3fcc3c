/*
 * Shows completed achievements one at a time as a badge and trophy pop-up, queuing any that arrive
 * while one is on screen. The queue head is always the tracker on display: OnAchievementCompleted
 * calls Show only when the new entry is the sole item, Show schedules Hide after 1.5 seconds, and
 * Hide plays the outro and then calls OnOutroFinished. OnOutroFinished dequeues the finished head
 * and shows the next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class AchievementDisplay : GPBehavior {
    public UIAtlas[] atlases;
    public UISprite badge;
    public UISprite trophy;

    Queue<AchievementProgressTracker> completedTrackers = new Queue<AchievementProgressTracker>();

    void Awake() {
        // Hides both sprites at start; the queue is still empty here, so nothing is dequeued or
        // shown.
        OnOutroFinished();

        AchievementTracker.onAchievementCompleted += OnAchievementCompleted;
    }

    void OnDestroy() {
        AchievementTracker.onAchievementCompleted -= OnAchievementCompleted;
    }

    void OnOutroFinished() {
        badge.enabled = false;
        trophy.enabled = false;

        if(completedTrackers.Count > 0) {
            completedTrackers.Dequeue();
        }

        if(completedTrackers.Count > 0) {
            AchievementProgressTracker tracker = completedTrackers.Peek();
            Show(tracker);
        }
    }

    void Hide() {
        animation.Play("outro");
        Invoke("OnOutroFinished", animation["outro"].length);
    }

    void Show(AchievementProgressTracker tracker) {
        Achievement achievement = tracker.Achievement;
        
        trophy.spriteName = achievement.trophy_type;
        trophy.MakePixelPerfect();
        
        string icon = achievement.icon;
        if(string.IsNullOrEmpty(icon)) {
            icon = achievement.SPCity.Team.code_name;
        }
        // The loop does not stop at a match, so the last atlas holding the icon wins; if no atlas
        // holds it, the badge keeps its previous atlas and sprite.
        for(int i = 0; i < atlases.Length; i++) {
            if(atlases[i].GetSprite(icon) != null) {
                badge.atlas = atlases[i];
                badge.spriteName = icon;
                badge.MakePixelPerfect();
            }
        }

        badge.enabled = true;
        trophy.enabled = true;

        animation.Play("intro");
        CancelInvoke("Hide");
        Invoke("Hide", 1.5f);

        EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Unlocked, "Achievement");
    }

    void OnAchievementCompleted(AchievementProgressTracker tracker) {
        completedTrackers.Enqueue(tracker);

        if(completedTrackers.Count == 1) {
            AchievementProgressTracker nextTracker = completedTrackers.Peek();
            Show(nextTracker);
        }
    }
}
