/*
 * Runs a 3-2-1-GO countdown by chaining scale tweens on valueObject, where each tween's finish
 * calls ContinueCountdown for the next step. Steps alternate between shrinking the label to hidden
 * and growing it back with the next value. On GO it fires onCountdownCompleted, then pops the view
 * once the view manager is idle. Awake must run before BeginCountdown, because it saves the full
 * scale and starts the label hidden.
 */
using UnityEngine;

public class ShootingCountdown : GPBehavior {
  public static new string[] view =  new string[1] {
    "Shooting Countdown Element"
  };
  public static System.Action onCountdownCompleted;
  public static System.Action onCountdownPopped;

  public GameObject valueObject;

  Vector3 scale;
  private static Vector3 hidden = new Vector3(0.0001f, 0.0001f, 1);

  int value = 3;
  bool scaleOut = true;
  bool startedMusic = false;
  UILabel valueLabel;

  void Awake() {
    Transform tf = valueObject.transform;
    scale = tf.localScale;
    tf.localScale = hidden;
  }

  void BeginCountdown() {
    TweenScale t = TweenScale.Begin(valueObject, 0.5f, scale);
    t.onFinished = ContinueCountdown;
    valueLabel = valueObject.GetComponent<UILabel>();
    valueLabel.text = value.ToString();
  }

  void ContinueCountdown(UITweener tweener) {
    if (!startedMusic) {
      EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Shooting, string.Empty);
      EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Started, "Counting");
      startedMusic = true;
    }
    if (scaleOut) {
      TweenScale t = TweenScale.Begin(valueObject, 0.5f, hidden);
      t.onFinished = ContinueCountdown;
    } else {
      value--;
      // After GO shrinks away, value reaches -1 and the chain ends without starting another tween.
      if (value == -1) {
        return;
      } else if (value == 0) {
        valueLabel.text = "GO!";
        if (onCountdownCompleted != null) onCountdownCompleted();
        StartCoroutine(FinishCountdown());
      } else {
        valueLabel.text = value.ToString();
      }
      TweenScale t = TweenScale.Begin(valueObject, 0.5f, scale);
      t.onFinished = ContinueCountdown;
    }
    scaleOut = !scaleOut;
  }

  System.Collections.IEnumerator FinishCountdown() {
    while (ViewManager.IsBusy()) {
      yield return ViewManager.WaitForIdle();
    }
    // The handler is read after the wait, so one assigned while the view manager was busy is the
    // one passed to Pop.
    var localOnCountdownPopped = onCountdownPopped;
    ViewManager.Pop(null, false, localOnCountdownPopped);
  }
}
