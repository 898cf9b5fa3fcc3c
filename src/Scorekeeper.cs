/*
 * Keeps the running score and streak state for a shooting game, driven by the Messenger events
 * this component subscribes to in Awake. Makes and assists add points, clock time and streak
 * units. Filling the last streak level, or an AllStar ball effect, starts an all-star streak that
 * multiplies points and tokens until a timer runs out. Score, options and flags are static and
 * shared, but the timers run through Unity Invoke on the enabled instance. Reset must run first,
 * since it loads the options and creates the Score.
 */
using UnityEngine;
using System;

public class Scorekeeper : GPBehavior {

  public static Score score;

  public static ELMERIA.Config.FloatOption initialStreakDecayTimer;
  public static ELMERIA.Config.FloatOption subsequentStreakDecayTimer;
  public static ELMERIA.Config.FloatOption allStarStreakTimer;
  public static ELMERIA.Config.IntOption allStarStreakBonusMultiplier;
  public static ELMERIA.Config.FloatOption allStarStreakTimeBonus;
  public static ELMERIA.Config.IntOption streakUnitsOnMake;
  public static ELMERIA.Config.IntOption streakUnitsOnAssist;
  public static ELMERIA.Config.IntOption activeTargetPointBonus = null;
  public static ELMERIA.Config.IntOption[] unitsForStreakLevel;

  public static bool inAllStarStreak = false;
  /// <summary>
  /// Bit 0 marks that the Background1 bonus was paid and bit 1 marks Background2; within this
  /// class, only Reset clears them.
  /// </summary>
  private static int recievedBackgroundBonus = 0;

  private static Scorekeeper instance;

  void Awake() {
    Messenger.onShotMade += OnShotMade;
    Messenger.onAssist += OnAssist;
    Messenger.onSteal += OnSteal;
    Messenger.onMissed += OnMissed;
    Messenger.onHitActive += OnHitActive;
  }

  void OnDestroy() {
    Messenger.onShotMade -= OnShotMade;
    Messenger.onAssist -= OnAssist;
    Messenger.onSteal -= OnSteal;
    Messenger.onMissed -= OnMissed;
    Messenger.onHitActive -= OnHitActive;
  }

  void OnEnable() {
    // The static methods reach the decay and all-star timers through this reference, so they need
    // an enabled Scorekeeper.
    instance = this;
  }

  void OnDisable() {
    instance = null;
  }

  public static void Reset() {
    activeTargetPointBonus = ELMERIA.Config.GetInt("activeTargetPointBonus");
    initialStreakDecayTimer = ELMERIA.Config.GetFloat("initialStreakDecayTimer");
    subsequentStreakDecayTimer = ELMERIA.Config.GetFloat("subsequentStreakDecayTimer");
    allStarStreakTimer = ELMERIA.Config.GetFloat("allStarStreakTimer");
    allStarStreakTimeBonus = ELMERIA.Config.GetFloat("allStarStreakTimeBonus");
    allStarStreakBonusMultiplier = ELMERIA.Config.GetInt("allStarStreakBonusMultiplier");
    streakUnitsOnMake = ELMERIA.Config.GetInt("streakUnitsOnMake");
    streakUnitsOnAssist = ELMERIA.Config.GetInt("streakUnitsOnAssist");
    unitsForStreakLevel = new ELMERIA.Config.IntOption[3] {
      ELMERIA.Config.GetInt("unitsForStreakLevel1"),
      ELMERIA.Config.GetInt("unitsForStreakLevel2"),
      ELMERIA.Config.GetInt("unitsForStreakLevel3") };

    score = new Score();
    inAllStarStreak = false;
    recievedBackgroundBonus = 0;

    // Stops any decay or all-star timer left over from the previous game.
    instance.CancelInvoke("OnDecayStreak");
    instance.CancelInvoke("OnAllStarStreakEmpty");
  }

  public static void OnShotMade(Ball ball, TargetTag targetTag) {
    score.shotsMade++;

    int points = 0;
    // Effects run before the base points are added, so an AllStar effect already multiplies the
    // points of the make that triggered it.
    foreach (Ball.Effect effect in ball.spec.effects) {
      switch (effect.type) {
        case Ball.Effect.Type.MakePointBonus:
          points += (int)effect.param[0];
          break;
        case Ball.Effect.Type.MakeTimeBonus:
          ShotClock.AddTime(effect.param[0]);
          break;
        case Ball.Effect.Type.AllStar:
          TriggerAllStarStreak();
          Messenger.OnStreakChanged();
          break;
        case Ball.Effect.Type.SpinToken:
          OnSpinTokensAwarded((int)effect.param[0]);
          break;
      }
    }

    // MakePointBonus is not multiplied, but the 2 or 3 base points are; with a bonus of 1, a
    // three-pointer and a multiplier of 3, the total is 1 + 9 = 10.
    points += (ball.threePoints ? 3 : 2) *
        (inAllStarStreak ? (int)allStarStreakBonusMultiplier : 1);

    score.points += points;
    Messenger.OnPointsAwarded(points);

    AddStreakUnits((int)streakUnitsOnMake);

    // A make that lands once the shot clock is at or below zero is reported to listeners as well.
    if (ShotClock.Seconds <= 0) {
      Messenger.OnClockExpiredWithBalls(1);
    }
  }

  public static void OnAssist(Ball ball, TargetTag targetTag) {
    score.shotsAssisted++;

    int points = 0;
    foreach (Ball.Effect effect in ball.spec.effects) {
      switch (effect.type) {
        case Ball.Effect.Type.AssistPointBonus:
          // Unlike the make bonus, the assist bonus is multiplied during an all-star streak.
          points += (int)effect.param[0] * (inAllStarStreak ?
              (int)allStarStreakBonusMultiplier : 1);
          break;
        case Ball.Effect.Type.AssistTimeBonus:
          ShotClock.AddTime(effect.param[0]);
          break;
      }
    }
    // Only a nonzero assist award is added and announced.
    if (points > 0) {
      score.points += points;
      Messenger.OnPointsAwarded(points);
    }

    AddStreakUnits((int)streakUnitsOnAssist);
  }

  public static void OnSteal(Ball ball, TargetTag targetTag) {
    score.shotsStolen++;
  }

  public static void OnMissed(Ball ball, TargetTag targetTag) {
    score.shotsMissed++;
  }

  public static void OnHitActive(Ball ball, TargetTag targetTag) {
    int flag;
    switch (targetTag) {
      case TargetTag.Background1:
        flag = (1 << 0);
        break;
      case TargetTag.Background2:
        flag = (1 << 1);
        break;
      default:
        return;
    }

    // Each background target pays out once, so a second hit on it is ignored.
    if ((recievedBackgroundBonus & flag) != 0) {
      return;
    }
    recievedBackgroundBonus |= flag;

    // Only go ahead with the bonus if you did not get it this throw
    int points = (int)activeTargetPointBonus * GetAllStarStreakMultiplier();
    score.points += points;
    Messenger.OnPointsAwarded(points);
    ShootAnims.Play("Make");
  }

  public static void OnSpinTokensAwarded(int numberOfTokens) {
    int tokens = numberOfTokens * GetAllStarStreakMultiplier();
    score.spinTokensWon += tokens;
    Messenger.OnSpinTokensAwarded(tokens);
  }

  private static void AddStreakUnits(int units) {
    // Once streakLevel equals the table length (all-star), units are ignored and the decay timer
    // is not restarted.
    if (score.streakLevel >= unitsForStreakLevel.Length) {
      return;
    }

    ResetStreakDecay();

    score.streakUnits += units;
    // With thresholds 3, 4 and 5 and 2 units per make, the first make gives 2 units; the second
    // gives 4, which reaches level 1 and leaves 4 - 3 = 1 unit. A single call climbs at most one
    // level.
    if (score.streakUnits >= unitsForStreakLevel[score.streakLevel]) {
      int level = score.streakLevel++;
      EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Streaked, string.Empty);

      if (score.streakLevel < unitsForStreakLevel.Length) {
        score.streakUnits -= unitsForStreakLevel[level];
      } else {
        // Filling the last level goes straight into an all-star streak, which then zeroes the
        // units.
        TriggerAllStarStreak();
      }
    }
    Messenger.OnStreakChanged();
  }

  private static void TriggerAllStarStreak() {
    SoundEffectsSubsystem.StopEffects(Broker.GameCamera);
    EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Streaked, "AllStar");
    EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Streaking, string.Empty);
    // Setting the level to the table length marks the all-star state. It makes AddStreakUnits
    // return early, and cancelling the decay timer means only the all-star timer ends the streak.
    score.streakLevel = unitsForStreakLevel.Length;
    score.streakUnits = 0;
    inAllStarStreak = true;
    instance.CancelInvoke("OnDecayStreak");
    instance.CancelInvoke("OnAllStarStreakEmpty");
    instance.Invoke("OnAllStarStreakEmpty", allStarStreakTimer);
    ShootAnims.Play("AllStar");
    ShotClock.AddTime(allStarStreakTimeBonus);
    Messenger.OnAllStarStreakStart();
    Analytics.TriggerEvent("All Star Streak");
  }

  public static int GetAllStarStreakMultiplier() {
    return inAllStarStreak ? (int)allStarStreakBonusMultiplier : 1;
  }

  void OnAllStarStreakEmpty() {
    score.streakUnits = 0;
    score.streakLevel = 0;
    inAllStarStreak = false;
    SoundEffectsSubsystem.StopEffects(Broker.GameCamera);
    EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Shooting, string.Empty);
    EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Streaking, "Ended");
    Messenger.OnAllStarStreakEmpty();
    Messenger.OnStreakChanged();
  }

  private static void ResetStreakDecay() {
    instance.CancelInvoke("OnDecayStreak");
    // The first decay step waits initialStreakDecayTimer, and each later step waits
    // subsequentStreakDecayTimer.
    instance.Invoke("OnDecayStreak", initialStreakDecayTimer);
  }

  void OnDecayStreak() {
    // With thresholds 3, 4 and 5, level 1 with 1 unit decays to 0 units, drops to level 0 and
    // refills to 3. It then counts down to 0, where the level would go to -1, so it is clamped at
    // 0 and decay stops.
    score.streakUnits--;
    bool invokeNextDecay = true;

    if (score.streakUnits <= 0) {
      score.streakLevel--;
      if (score.streakLevel < 0) {
        score.streakLevel = 0;
        invokeNextDecay = false;
      } else {
        // The lower level starts again from its full threshold.
        score.streakUnits += unitsForStreakLevel[score.streakLevel];
      }
    }

    Messenger.OnStreakChanged();

    if (invokeNextDecay) {
      Invoke("OnDecayStreak", subsequentStreakDecayTimer);
    }
  }
}
