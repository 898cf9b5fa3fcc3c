/*
 * Toggles a boolean config option on click and tweens the target's color to trueColor or
 * falseColor to show the new value.
 */
using ELMERIA;
using UnityEngine;

internal class ConfigToggleButton : GPBehavior {
   public string configKey = string.Empty;

   public GameObject tweenTarget;
   public Color trueColor = Color.white;
   public Color falseColor = Color.black;
   public float duration = 0.15f;

   private Config.BoolOption config;

	private void Start() {
		config = Config.GetBool(configKey);

		Color color = config.Value ? trueColor : falseColor;
      TweenColor tween = TweenColor.Begin(tweenTarget, duration, color);
      tween.color = color;
      // Setting the color and disabling the tween shows the starting color at once, without
      // animating.
      tween.enabled = false;
	}
	
	private void OnClick() {
		config.Value = !config.Value;
		TweenColor.Begin(tweenTarget, duration, config.Value ? trueColor : falseColor);
	}
}
