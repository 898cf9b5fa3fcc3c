/*
 * Static coordinator that gives each locked achievement that applies to the selected court its own
 * tracker component at shooting game start, then saves and uploads progress. OnShootingGameStart
 * finds or creates each persistent progress tracker and passes it to AddTrackerToShooting. That
 * method picks the component type from the achievement type, and from the target tag for
 * TargetHit, subscribes its OnProgress, then calls Configure. Progress is saved when the results
 * flow starts and sent to the server, with unlock events, on the transition to the map.
 */
using System;
using UnityEngine;

static class AchievementTrackerLogic
{

    // we use a static constructor to guarantee that the static event listener are
    //  hooked up before any code calls Initialize
    static AchievementTrackerLogic()
    {
        Messenger.onShootingGameStart += OnShootingGameStart;
        Messenger.onResultsFlowStart += OnResultsFlowStart;
        Messenger.onTransitionToMapStart += OnTransitionToMapStart;
    }

    /// <summary>
    /// The body is empty, but any call forces the static constructor to run first.
    /// </summary>
    public static void Initialize()
    {
    }

    public static void AddTrackerToShooting(AchievementProgressTracker achievementProgressTracker)
    {
        // The tracker stays null for types with no case and for TargetHit tags not listed below,
        // so no component is configured for them.
        AchievementTracker tracker = null;

        Achievement achievement = achievementProgressTracker.Achievement;
        // All tracker components are attached to the current shooting game's achievementTrackers
        // object.
        GameObject trackerManager = ShootingGame.Instance.achievementTrackers;
        switch (achievement.achievement_type)
        {
            case Achievement.Type.CityUnlocked:
                tracker = trackerManager.AddComponent<AchievementTrackerCityUnlockedEvent>();
                Messenger.onSPCityCompleted += tracker.OnProgress;
                break;

            case Achievement.Type.BecameKing:
                tracker = trackerManager.AddComponent<AchievementTrackerBecameKingEvent>();
                Messenger.onBecameKing += tracker.OnProgress;
                break;

            case Achievement.Type.ShotMade:
                tracker = trackerManager.AddComponent<AchievementTrackerShotEvent>();
                Messenger.onShotMade += tracker.OnProgress;
                break;

            case Achievement.Type.PointsMade:
                tracker = trackerManager.AddComponent<AchievementTrackerIntEvent>();
                Messenger.onPointsAwarded += tracker.OnProgress;
                break;

            case Achievement.Type.TargetHit:
                // The target chooses the event: assists for Ally, steals for Opponent, and hits on
                // active targets for the background, cheerleader and mascot tags.
                switch (achievement.target_tag)
                {
                    case TargetTag.Ally:
                        tracker = trackerManager.AddComponent<AchievementTrackerShotEvent>();
                        Messenger.onAssist += tracker.OnProgress;
                        break;

                    case TargetTag.Opponent:
                        tracker = trackerManager.AddComponent<AchievementTrackerShotEvent>();
                        Messenger.onSteal += tracker.OnProgress;
                        break;

                    case TargetTag.Background1:
                    case TargetTag.Background2:
                    case TargetTag.Cheerleader:
                    case TargetTag.Mascot:
                        tracker = trackerManager.AddComponent<AchievementTrackerShotEvent>();
                        Messenger.onHitActive += tracker.OnProgress;
                        break;
                }
                break;

            case Achievement.Type.AllStarStreak:
                tracker = trackerManager.AddComponent<AchievementTrackerNoArgEvent>();
                Messenger.onAllStarStreakStart += tracker.OnProgress;

                break;

            case Achievement.Type.SpinTokenEarned:
                tracker = trackerManager.AddComponent<AchievementTrackerIntEvent>();
                Messenger.onSpinTokensAwarded += tracker.OnProgress;

                break;

            case Achievement.Type.CoinWon:
                tracker = trackerManager.AddComponent<AchievementTrackerIntEvent>();
                Messenger.onCoinWon += tracker.OnProgress;

                break;

            case Achievement.Type.ServerGenerated:
                // Server-generated achievements return before any component is added, so they are
                // not tracked here.
                return;
        }

        if (tracker == null) return;

        // The progress tracker has to be set before Configure, which reads its Achievement.
        tracker.achievementProgressTracker = achievementProgressTracker;
        tracker.Configure();
    }

    static void OnShootingGameStart()
    {
        Court court = Broker.SelectedCourt;
        // With no selected court, nothing is tracked this game.
        if (court == null) return;

        foreach (Achievement achievement in AchievementAgent.Achievements.Values)
        {
            if (achievement.IsUnlocked) continue;

            // City-bound achievements (sp_city above zero) count only on a single-player court of
            // the same city. An achievement for city 3 is skipped on a city 5 court and on any MP
            // court.
            if (achievement.sp_city > 0 && (court.IsMPCourt || court.sp_city != achievement.sp_city))
                continue;

            AchievementProgressTracker achievementProgressTracker = AchievementProgressTrackerAgent.GetAchievementProgressTracker(achievement.id);
            // The first time an achievement is tracked, a new progress tracker holding only its id
            // is built and passed to ProcessTracker.
            if (achievementProgressTracker == null)
            {
                // create new Tracker
                achievementProgressTracker = new AchievementProgressTracker();
                achievementProgressTracker.achievement_id = achievement.id;

                AchievementProgressTrackerAgent.ProcessTracker(achievementProgressTracker);
            }
            AddTrackerToShooting(achievementProgressTracker);
        }
    }

    static void OnResultsFlowStart()
    {
        // Stores progress locally when the results screen begins.
        AchievementProgressTrackerAgent.SaveData();
    }

    static void OnTransitionToMapStart()
    {
        // Sends progress trackers and the unlock events queued by Completed to the server.
        AchievementProgressTrackerAgent.UpdateServer();
        AchievementUnlockedEventAgent.UpdateServer();
    }
}
