/*
 * Connects stored challenge progress records to the shooting game through Messenger events. On
 * game start it chooses the records that apply to the selected court's city or division, adds a
 * ChallengeTracker component for each, and subscribes its OnProgress to the event that matches the
 * challenge type. On the results flow it tops an unlocked division up to three open challenges
 * whose parameters grow each time a challenge repeats, then saves. On the way back to the map it
 * clears the current list and updates the server. Subscriptions happen in the static constructor,
 * which Initialize forces to run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// Tracker code follows the observer pattern. ChallengeTrackers
// observe Messenger event functions, and respond to them.

// Trackers have 2 initialization stages:
//  ChallengeTrackerLogic.AddTracker... to link to ShootingGame
//  ChallengeTracker.Configure ... to couple to a given challenge

// Only trackers added during the initialization stage really process events
// but they can be canceled by the Configure stage.
internal static class ChallengeTrackerLogic {
    /// <summary>
    /// Created on the first results flow that reaches selection, then kept for later rounds.
    /// </summary>
    static ChallengeSelector challengeSelector;

    static ChallengeTrackerLogic() {
        Messenger.onShootingGameStart  += OnShootingGameStart;
        Messenger.onResultsFlowStart   += OnResultsFlowStart;
        Messenger.onTransitionToMapStart += OnTransitionToMapStart;
    }

    public static void Initialize() {
        // Just so we force the static class to initialize.
    }

    /// <summary>
    /// A "streak" extra param takes precedence over the type switch, and that tracker subscribes to
    /// its own events. Every other tracker gets exactly one Messenger subscription chosen by type
    /// and, for some types, by target tag.
    /// </summary>
    public static void AddTrackerToShooting(ChallengeProgressTracker challengeProgressTracker) {
        ChallengeTracker challengeTracker = null;
        Challenge challenge = challengeProgressTracker.Challenge;
        GameObject challengeTrackers = ShootingGame.Instance.challengeTrackers;
        if (challenge.HasExtraParam("streak")) {
            challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerStreak>();
        } else {
            switch (challenge.challenge_type) {
            case Challenge.Type.ShotMade:
                challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerShotEvent>();
                Messenger.onShotMade += challengeTracker.OnProgress;
                break;
            case Challenge.Type.PointsMade:
                challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerIntEvent>();
                Messenger.onPointsAwarded += challengeTracker.OnProgress;
                break;
            case Challenge.Type.TargetHit:
                // Assists feed Ally challenges and steals feed Opponent challenges. Single
                // background, cheerleader and mascot targets use active hits, and Background1and2
                // gets its own tracker type.
                switch (challenge.target_tag) {
                case TargetTag.Ally:
                    challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerShotEvent>();
                    Messenger.onAssist += challengeTracker.OnProgress;
                    break;
                case TargetTag.Opponent:
                    challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerShotEvent>();
                    Messenger.onSteal += challengeTracker.OnProgress;
                    break;
                case TargetTag.Background1:
                case TargetTag.Background2:
                case TargetTag.Cheerleader:
                case TargetTag.Mascot:
                    challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerShotEvent>();
                    Messenger.onHitActive += challengeTracker.OnProgress;
                    break;
                case TargetTag.Background1and2:
                    challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerBkgrd12>();
                    Messenger.onHitActive += challengeTracker.OnProgress;
                    break;
                }
                break;
            case Challenge.Type.TimeElapsed:
                // Only the Basket tag has a tracker here: it watches made shots for the no-basket
                // timer.
                switch (challenge.target_tag) {
                case TargetTag.Basket:
                    challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerNoBaskets>();
                    Messenger.onShotMade += challengeTracker.OnProgress;
                    break;
                }
                break;
            case Challenge.Type.AllStarStreak:
                challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerNoArgEvent>();
                Messenger.onAllStarStreakStart += challengeTracker.OnProgress;
                break;
            case Challenge.Type.SpinTokenEarned:
                challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerIntEvent>();
                Messenger.onSpinTokensAwarded += challengeTracker.OnProgress;
                break;
            case Challenge.Type.PowerUpUsed:
                challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerBallEvent>();
                Messenger.onPowerUpApplied += challengeTracker.OnProgress;
                break;
            case Challenge.Type.PowerDownUsed:
                challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerBallEvent>();
                Messenger.onPowerDownAvoided += challengeTracker.OnProgress;
                break;
            case Challenge.Type.PowerUpWon:
                challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerIntEvent>();
                Messenger.onPowerUpBallsWon += challengeTracker.OnProgress;
                break;
            case Challenge.Type.CoinWon:
                challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerIntEvent>();
                Messenger.onCoinWon += challengeTracker.OnProgress;
                break;
            case Challenge.Type.PrizeWon:
                challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerPrizeWon>();
                Messenger.onPrizesWon += challengeTracker.OnProgress;
                break;
            case Challenge.Type.ClockMovedUp:
                challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerGameEnd>();
                Messenger.onShootingGameEnd += challengeTracker.OnProgress;
                break;
            case Challenge.Type.ClockExpired:
                challengeTracker = challengeTrackers.AddComponent<ChallengeTrackerIntEvent>();
                Messenger.onClockExpiredWithBalls += challengeTracker.OnProgress;
                break;
            default:
                break;
            }
        }
        // The progress record is attached before Configure, because ConfigureChallengeTracker
        // overrides read values from it such as param0.
        challengeTracker.challengeProgressTracker = challengeProgressTracker;
        challengeTracker.Configure();
    }

    /// <summary>
    /// A missing court or a multiplayer court gets no trackers and leaves currentChallenges
    /// unchanged.
    /// </summary>
    static void OnShootingGameStart() {
        Court court = Broker.SelectedCourt;
        if (court == null)
            return;
        if (court.IsMPCourt)
            return;
        SPCity city = court.SPCity;
        SPDivision division = SPDivisionAgent.FindSPDivisionBySPCity(city.id);

        // Once the city is completed and its division is unlocked, division-wide records are used.
        // A record with sp_city of 0 or less applies in every city, otherwise only in its own
        // city. The whole division list still becomes currentChallenges, including records not
        // hooked up here.
        if (city.IsCompleted && division != null && division.IsUnlocked) { 
            List<ChallengeProgressTracker> challengeProgressTrackers = ChallengeProgressTrackerAgent.FindTrackersBySPDivision(division);

            foreach (ChallengeProgressTracker challengeProgressTracker in challengeProgressTrackers) {
                if (challengeProgressTracker.sp_city <= 0 || challengeProgressTracker.sp_city == city.id)
                    AddTrackerToShooting(challengeProgressTracker);
            }
            Broker.currentChallenges = challengeProgressTrackers;
        } else {
            // Otherwise the city's own records are used, and completed ones are skipped.
            List<ChallengeProgressTracker> challengeProgressTrackers = ChallengeProgressTrackerAgent.FindTrackersBySPCity(city);
            if (challengeProgressTrackers.Count > 0) {
                foreach (ChallengeProgressTracker challengeProgressTracker in challengeProgressTrackers) {
                    if (challengeProgressTracker.isCompleted)
                        continue;
                    AddTrackerToShooting(challengeProgressTracker);
                }
            } else {
                // When the city has no records yet, one is created per city challenge from its
                // param0 and param1 with zero coins. It is marked dirty and passed to
                // ProcessTracker before being hooked up.
                challengeProgressTrackers = new List<ChallengeProgressTracker>(city.sp_city_challenges.Length);
                for (int i = 0; i < city.sp_city_challenges.Length; i++) {
                    SPCityChallenge spCityChallenge = SPCityChallengeAgent.GetSPCityChallengeById(city.sp_city_challenges[i]);
                    ChallengeProgressTracker challengeProgressTracker = new ChallengeProgressTracker();
                    challengeProgressTracker.guid = Guid.NewGuidString();
                    challengeProgressTracker.challenge = spCityChallenge.challenge;
                    challengeProgressTracker.sp_city = city.id;
                    challengeProgressTracker.param0 = spCityChallenge.param0;
                    challengeProgressTracker.param1 = spCityChallenge.param1;
                    challengeProgressTracker.coins = 0;
                    challengeProgressTracker.isDirty = true;
                    ChallengeProgressTrackerAgent.ProcessTracker(challengeProgressTracker);
                    AddTrackerToShooting(challengeProgressTracker);
                    challengeProgressTrackers.Add(challengeProgressTracker);
                }
            }
            Broker.currentChallenges = challengeProgressTrackers;
        }
        return;
    }

    /// <summary>
    /// Runs only in single-player mode on a non-multiplayer court.
    /// </summary>
    static void OnResultsFlowStart() {
        Court court = Broker.SelectedCourt;
        if (court.IsMPCourt)
            return;
        if (Broker.gameMode != Broker.GameMode.SP)
            return;
        SPDivision division = SPDivisionAgent.FindSPDivisionBySPCity(court.sp_city);
        if (division != null && division.IsUnlocked) {
            if (challengeSelector == null) {
                challengeSelector = new ChallengeSelector();
                challengeSelector.Initialize();
            }

            // Keeps adding until the division holds three records. If it already has three or
            // more, nothing is added but both saves below still run.
            int trackerCount = ChallengeProgressTrackerAgent.FindTrackersBySPDivision(division).Count;
            while (trackerCount < 3) {
                Challenge challenge;
                // Retries until the selector returns a challenge not already open in this
                // division, so no challenge appears twice.
                do {
                    challenge = (Challenge)challengeSelector.Select(1);
                } while (ChallengeProgressTrackerAgent.FindTrackerBySPDivisionChallenge(division, challenge) != null);

                ChallengeProgressTracker newTracker = new ChallengeProgressTracker();
                newTracker.guid = Guid.NewGuidString();
                newTracker.sp_division = division.id;
                newTracker.challenge = challenge.id;
                // A city-bound challenge picks one of the division's cities with equal chance.
                if (challenge.for_sp_city) {
                    int i = UnityEngine.Random.Range(0, division.sp_cities.Length);
                    newTracker.sp_city = division.sp_cities[i];
                }
                // The level record counts repeats: a first appearance gets level 0 and each later
                // one adds 1. With param0_base 10 and increment 5, the third appearance (level 2)
                // gives param0 20, and the int cast truncates toward zero.
                SPDivisionPlayerChallengeLevel lastLevel = SPDivisionPlayerChallengeLevelAgent.FindSPDivisionChallengeLevel(division.id, challenge.id);
                if (lastLevel == null) {
                    lastLevel = new SPDivisionPlayerChallengeLevel();
                    lastLevel.guid = Guid.NewGuidString();
                    lastLevel.sp_division = division.id;
                    lastLevel.challenge = challenge.id;
                    lastLevel.level = 0;
                } else {
                    lastLevel.level++;
                }
                newTracker.param0 = (int)(challenge.param0_base + lastLevel.level * challenge.param0_level_increment);
                newTracker.param1 = (int)(challenge.param1_base + lastLevel.level * challenge.param1_level_increment);
                newTracker.coins = (int)(challenge.coins_base + lastLevel.level * challenge.coins_level_increment);
                newTracker.level = lastLevel.level;

                // Both the level record and the new tracker are marked dirty and processed inside
                // the loop, then saved after it.
                lastLevel.isDirty = true;
                SPDivisionPlayerChallengeLevelAgent.ProcessLevel(lastLevel);
                newTracker.isDirty = true;
                ChallengeProgressTrackerAgent.ProcessTracker(newTracker);
                trackerCount++;
            }
        }
        ChallengeProgressTrackerAgent.SaveData();
        SPDivisionPlayerChallengeLevelAgent.SaveData();
        return;
    }

    /// <summary>
    /// Server updates for both record kinds happen only here, on the way back to the map.
    /// </summary>
    static void OnTransitionToMapStart() {
        Broker.currentChallenges = null;
        ChallengeProgressTrackerAgent.UpdateServer();
        SPDivisionPlayerChallengeLevelAgent.UpdateServer();
    }
}
