/*
 * Shows one of several overlay animation objects on request and hides it again when its clip ends.
 * Play is static and reaches the component through the instance stored in Awake. Before a new
 * overlay starts, Play hides the others so they do not stack. A coroutine then plays the clip,
 * waits out its remaining length, and deactivates the object unless a newer playback of the same
 * animation has begun. Message handlers write the latest awarded points into the labels and track
 * whether an all-star streak is running, which decides the Make overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShootAnims : GPBehavior {

  public GameObject MakeAnim;
  public GameObject AllStarScoreAnim;
  public GameObject AssistPowerUpAnim;
  public GameObject AssistSpinAnim;
  public GameObject TurnoverAnim;
  public GameObject Special0Anim;
  public GameObject Special1Anim;
  public GameObject AllStarAnim;
  public GameObject PutBackAnim;
  public GameObject FreeThrowAnim;
  public GameObject ChallengeCompleteAnim;
  public GameObject AssistAnim;
  public GameObject SlamDunkAnim;
  public GameObject AchievementAnim;
  public GameObject FastbreakAnim;
  public GameObject MoneyballAnim;

  public static bool FastBreakActive = false;
  /// <summary>
  /// Set when an all-star streak starts and cleared when it ends or a game starts; Play("Make")
  /// reads it to choose the all-star score overlay.
  /// </summary>
  public static bool AllStarStreakActive;

  public UILabel[] scorelabels;
  public UILabel[] slamdunklabels;
  public UILabel[] putbacklabels;

  private static ShootAnims instance;
  /// <summary>
  /// Counts the playbacks started for each animation, so a waking coroutine can tell whether it is
  /// still the latest one.
  /// </summary>
  private Dictionary<Animation, int> plays = new Dictionary<Animation, int>();

  void Awake() {
    instance = this;
    Messenger.onPointsAwarded += OnPointsAwarded;
    Messenger.onAllStarStreakStart += OnAllStarStreakStart;
    Messenger.onAllStarStreakEmpty += OnAllStarStreakEmpty;
    Messenger.onShootingGameStart += OnShootingGameStart;
  }

  public void Start() {
    // We start deactivated and immediately reactivate because that's the only
    // way Unity seems to call OnEnable and OnDisable properly. No idea why.
    gameObject.SetActiveRecursively(false);
    gameObject.active = true;
  }

  void OnDestroy() {
    Messenger.onPointsAwarded -= OnPointsAwarded;
    Messenger.onAllStarStreakStart -= OnAllStarStreakStart;
    Messenger.onAllStarStreakEmpty -= OnAllStarStreakEmpty;
    Messenger.onShootingGameStart -= OnShootingGameStart;
  }

  public void OnPointsAwarded(int points) {
    for (int i = 0; i < scorelabels.Length; i++) {
      // All three label sets get the same value, so whichever overlay shows next carries the
      // latest award; for 6 points, they read "+6", "Slamdunk +6!" and "Putback +6!".
      scorelabels[i].text = "+" + points.ToString();
    }
    for (int i = 0; i < slamdunklabels.Length; i++) {
      slamdunklabels[i].text = "Slamdunk +" + points.ToString() + "!";
    }
    for (int i = 0; i < putbacklabels.Length; i++) {
      putbacklabels[i].text = "Putback +" + points.ToString() + "!";
    }
  }

  public void OnAllStarStreakStart() {
    AllStarStreakActive = true;
  }

  public void OnAllStarStreakEmpty() {
    AllStarStreakActive = false;
  }

  public void OnShootingGameStart() {
    AllStarStreakActive = false;
  }

  public static void StopAll() {
    if (instance == null) { return; }
    instance.MakeAnim.SetActiveRecursively(false);
    instance.AllStarScoreAnim.SetActiveRecursively(false);
    instance.AssistPowerUpAnim.SetActiveRecursively(false);
    instance.AssistSpinAnim.SetActiveRecursively(false);
    instance.TurnoverAnim.SetActiveRecursively(false);
    instance.AllStarAnim.SetActiveRecursively(false);
    instance.AchievementAnim.SetActiveRecursively(false);
    instance.AssistAnim.SetActiveRecursively(false);
    instance.ChallengeCompleteAnim.SetActiveRecursively(false);
    instance.SlamDunkAnim.SetActiveRecursively(false);
    instance.FastbreakAnim.SetActiveRecursively(false);
    instance.FreeThrowAnim.SetActiveRecursively(false);
    instance.PutBackAnim.SetActiveRecursively(false);
    instance.MoneyballAnim.SetActiveRecursively(false);
  }

  /// <summary>
  /// StopSome leaves the two score overlays alone, so a score overlay can keep running while
  /// another overlay appears.
  /// </summary>
  public static void StopSome() {
    if (instance == null) { return; }
    instance.AssistPowerUpAnim.SetActiveRecursively(false);
    instance.AssistSpinAnim.SetActiveRecursively(false);
    instance.AllStarAnim.SetActiveRecursively(false);
    instance.TurnoverAnim.SetActiveRecursively(false);
    instance.AssistAnim.SetActiveRecursively(false);
    instance.AchievementAnim.SetActiveRecursively(false);
    instance.ChallengeCompleteAnim.SetActiveRecursively(false);
    instance.SlamDunkAnim.SetActiveRecursively(false);
    instance.FastbreakAnim.SetActiveRecursively(false);
    instance.FreeThrowAnim.SetActiveRecursively(false);
    instance.PutBackAnim.SetActiveRecursively(false);
    instance.MoneyballAnim.SetActiveRecursively(false);
  }

  public static void StopScore() {
    if (instance == null) { return; }
    instance.MakeAnim.SetActiveRecursively(false);
    instance.AllStarScoreAnim.SetActiveRecursively(false);
  }

  public static void Play(string name) {
    Animation targetAnimation = null;
    // A Make replaces only the score overlays; any other name hides the non-score overlays but
    // leaves a running score overlay visible.
    if (name == "Make") {
      StopScore();
    } else {
      StopSome();
    }
    switch (name) {
      case "Make":
        if (instance.MakeAnim == null || instance.MakeAnim.animation == null) {
          return;
        }
        // During an all-star streak, Make shows the all-star score overlay in place of MakeAnim.
        if (AllStarStreakActive) {
          targetAnimation = instance.AllStarScoreAnim.animation;
        } else {
          targetAnimation = instance.MakeAnim.animation;
        }
        break;
      case "AssistPowerUp":
        if (instance.AssistPowerUpAnim == null || instance.AssistPowerUpAnim.animation == null) {
          return;
        }
        targetAnimation = instance.AssistPowerUpAnim.animation;
        break;
      case "AssistSpin":
        if (instance.AssistSpinAnim == null || instance.AssistSpinAnim.animation == null) {
          return;
        }
        targetAnimation = instance.AssistSpinAnim.animation;
        break;
      case "Turnover":
        if (instance.TurnoverAnim == null || instance.TurnoverAnim.animation == null) {
          return;
        }
        targetAnimation = instance.TurnoverAnim.animation;
        break;
      case "Special0":
        if (instance.Special0Anim == null || instance.Special0Anim.animation == null) {
          return;
        }
        targetAnimation = instance.Special0Anim.animation;
        break;
      case "Special1":
        if (instance.Special1Anim == null || instance.Special1Anim.animation == null) {
          return;
        }
        targetAnimation = instance.Special1Anim.animation;
        break;
      case "AllStar":
        if (instance.AllStarAnim == null || instance.AllStarAnim.animation == null) {
          return;
        }
        targetAnimation = instance.AllStarAnim.animation;
        break;
      case "putback":
        // The lowercase "putback" plays the plain make overlay, while "passedputback" plays
        // PutBackAnim; names are case-sensitive.
        if (instance.MakeAnim == null || instance.MakeAnim.animation == null) {
          return;
        }
        targetAnimation = instance.MakeAnim.animation;
        break;
      case "passedputback":
        if (instance.PutBackAnim == null || instance.PutBackAnim.animation == null) {
          return;
        }
        targetAnimation = instance.PutBackAnim.animation;
        break;
      case "fastbreak":
        if (instance.FastbreakAnim == null || instance.FastbreakAnim.animation == null) {
          return;
        }
        targetAnimation = instance.FastbreakAnim.animation;
        break;
      case "slamdunk":
        if (instance.SlamDunkAnim == null || instance.SlamDunkAnim.animation == null) {
          return;
        }
        targetAnimation = instance.SlamDunkAnim.animation;
        break;
      case "freethrow":
        if (instance.FreeThrowAnim == null || instance.FreeThrowAnim.animation == null) {
          return;
        }
        targetAnimation = instance.FreeThrowAnim.animation;
        break;
      case "moneyball":
        if (instance.MoneyballAnim == null || instance.MoneyballAnim.animation == null) {
          return;
        }
        targetAnimation = instance.MoneyballAnim.animation;
        break;
      case "Achievement":
        if (instance.AchievementAnim == null || instance.AchievementAnim.animation == null) {
          return;
        }
        targetAnimation = instance.AchievementAnim.animation;
        break;
      case "ChallengeComplete":
        if (instance.ChallengeCompleteAnim == null || instance.ChallengeCompleteAnim.animation == null) {
          return;
        }
        targetAnimation = instance.ChallengeCompleteAnim.animation;
        break;
      case "Assist":
        if (instance.AssistAnim == null || instance.AssistAnim.animation == null) {
          return;
        }
        targetAnimation = instance.AssistAnim.animation;
        break;
    }
    // A name that matches no case leaves targetAnimation null, so nothing plays, although StopSome
    // has already hidden the other overlays.
    if (targetAnimation != null) {
      targetAnimation.gameObject.SetActiveRecursively(true);
      // The coroutine runs on the instance component because Play is static.
      instance.StartCoroutine(instance.playAnimAndDeactivate(targetAnimation));
    }
  }

  private IEnumerator playAnimAndDeactivate(Animation anim) {

    // Fastbreak changes the speed with which the times pass. I *should* be able
    // to use unscaled duration in response to this, but it doesn't seem to work
    // properly, so I just set the speed.
    if (FastBreakActive) {
      // During fastbreak, other overlays run at double speed starting 0.36 s in; the three
      // overlays excluded here keep whatever speed and start time they last had. For a 1.5 s clip
      // at double speed, the wait below is (1.5 - 0.36) / 2 = 0.57 s.
      if (anim != instance.ChallengeCompleteAnim.animation &&
          anim != instance.AllStarAnim.animation &&
          anim != AchievementAnim.animation) {
        foreach (AnimationState state in anim) {
          state.speed = 2f;
          anim[anim.clip.name].time = 0.36f;
        }
      }
    } else {
      foreach (AnimationState state in anim) {
        state.speed = 1f;
        anim[anim.clip.name].time = 0f;
      }
    }
    anim.Play();
    int play;
    // On the first playback, TryGetValue leaves play at 0, so the count starts at 1.
    plays.TryGetValue(anim, out play);
    plays[anim] = ++play;
    // Waits for the rest of the clip at its speed.
    yield return new WaitForSeconds((anim.clip.length - anim[anim.clip.name].time) / anim[anim.clip.name].speed);
    // A later playback of the same animation stops it itself.
    if (plays[anim] != play) {
      yield break;
    }
    // Only the latest playback reaches this point to stop and hide the object.
    anim.Stop();
    anim.gameObject.SetActiveRecursively(false);
  }
}
