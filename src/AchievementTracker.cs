/*
 * Tracks one achievement during a shooting game by counting Messenger events against a persistent
 * progress tracker until a goal is reached. Configure must run after achievementProgressTracker is
 * assigned: it caches the achievement and resets progress for non-cumulative achievements.
 * Subclasses override the OnProgress overload that matches their event and usually call
 * SimpleProgress, which adds to progress and calls Completed once the goal is reached. Completed
 * unsubscribes the tracker, marks it done, queues an unlock event, grants coins, sends analytics
 * and raises the static completion event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class AchievementTracker : GPBehavior
{
	public delegate void OnAchievementProgress( AchievementProgressTracker tracker );
	public delegate void OnAchievementCompleted(AchievementProgressTracker tracker);

	/// <summary>
	/// These events are static, so one subscriber hears every tracker, and the handler receives the
	/// progress tracker that changed.
	/// </summary>
	public static event OnAchievementProgress onAchievementProgress;
	public static event OnAchievementCompleted onAchievementCompleted;
    public AchievementProgressTracker   achievementProgressTracker;
    /// <summary>
    /// This field is null until Configure runs, and the subclass OnProgress overrides read it.
    /// </summary>
    protected Achievement               achievement;

    public void Configure()
    {
        achievement = achievementProgressTracker.Achievement;
        // Non-cumulative achievements restart from zero each game.
        if (!achievement.cumulative)
        {
            achievementProgressTracker.progress = 0;
        }
        AchievementTrackerConfigure();
    }
    protected virtual void AchievementTrackerConfigure() { }
    /// <summary>
    /// Each overload does nothing here; a subclass overrides the one whose parameters match the
    /// Messenger event it is subscribed to.
    /// </summary>
    public virtual void OnProgress() { }
    public virtual void OnProgress(int progress) { }
    public virtual void OnProgress(Ball ball) { }
    public virtual void OnProgress(Ball ball, TargetTag targetTag) { }

    public void Deactivate()
    {
        // Detaches this component from every Messenger event a tracker can be wired to, so a
        // completed tracker stops counting.
        Messenger.onShotMade             -= OnProgress;
        Messenger.onAssist               -= OnProgress;
        Messenger.onSteal                -= OnProgress;
        Messenger.onHitActive            -= OnProgress;
        Messenger.onHitActive            -= OnProgress;
        Messenger.onMissed               -= OnProgress;
        Messenger.onSpinTokensAwarded    -= OnProgress;
        Messenger.onPointsAwarded        -= OnProgress;
        Messenger.onPowerUpApplied       -= OnProgress;
        Messenger.onPowerDownAvoided     -= OnProgress;
        Messenger.onPowerUpBallsWon      -= OnProgress;
        Messenger.onCoinWon              -= OnProgress;
        Messenger.onPrizesWon            -= OnProgress;
        Messenger.onShootingGameEnd      -= OnProgress;
        Messenger.onClockExpiredWithBalls -= OnProgress;
        Messenger.onAllStarStreakStart   -= OnProgress;
        Messenger.onSPCityCompleted      -= OnProgress;
        Messenger.onBecameKing           -= OnProgress;
        AchievementTrackerDeactivate();
    }
    protected virtual void AchievementTrackerDeactivate() { }

    public void OnDestroy()
    {
        // Messenger events are static and would keep referencing this component after it is
        // destroyed, so its handlers are removed here as well.
        Deactivate();
    }

    protected int[] GetParam01()
    {
        return achievementProgressTracker.GetParam01();
    }

    protected void SimpleProgress(int increment)
    {
        // Progress is a running sum, so an int event adds its whole value (for example 50 points
        // adds 50).
        achievementProgressTracker.progress += increment;
        // Only cumulative trackers are flagged as changed; non-cumulative progress is reset to
        // zero in Configure each game.
        if(achievementProgressTracker.IsCumulative)
        {
            achievementProgressTracker.isDirty = true;
        }

        var param01 =  GetParam01();
        // The first parameter is the goal. With a goal of 5 and progress 4, an increment of 2
        // gives 6, which completes the achievement.
        if( achievementProgressTracker.progress >=  param01[0] )
        {
            Completed();
        }

        // This event is raised even on the call that completed the achievement, after Completed
        // has run.
        if( onAchievementProgress != null )
        {
            onAchievementProgress( achievementProgressTracker );
        }
    }

    protected void Completed()
    {
        // Unsubscribing first means no later event can reach this tracker and complete it a second
        // time.
        Deactivate();
        achievementProgressTracker.isCompleted = true;
        var unlockedEvent = new AchievementUnlockedEvent();
        unlockedEvent.achievement_id = achievementProgressTracker.achievement_id;

        AchievementUnlockedEventAgent.AddUnlockedEvent(unlockedEvent);

        // Grants the achievement's coin reward to the player.
        PlayerAgent.AddOrRemoveCoin(achievementProgressTracker.Achievement.coins);
        
        Dictionary<String, String> eventParameters = new Dictionary<String, String>();
        eventParameters.Add("name", achievement.pretty_name);
        eventParameters.Add("type", achievement.achievement_type.ToString());
        eventParameters.Add("target", achievement.target_tag.ToString());
        eventParameters.Add("trophy", achievement.trophy_type);
        // Only city-bound achievements, whose sp_city is nonzero, report a city code name.
        if (achievement.sp_city != 0)
        {
            SPCity sp = SPCityAgent.GetSPCityById(achievement.sp_city);
            eventParameters.Add("city", sp.code_name);
        }
        Analytics.TriggerEvent("Unlocked Achievement", eventParameters, false);

        if( onAchievementCompleted != null )
        {
            onAchievementCompleted( achievementProgressTracker );
        }
    }
}
