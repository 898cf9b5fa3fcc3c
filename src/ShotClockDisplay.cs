/*
 * Draws the shot clock. Each frame it fills the pips by remaining over maximum time. When the
 * rounded-up second changes, it rewrites the m:ss label, turning it red at 10 seconds or less.
 * Time added through onTimeAdded flashes the glow ring green for gains of at least one second, or
 * red for negative amounts. Gains also show '+m:ss' tweened green and back before the clock text
 * returns.
 */
using UnityEngine;

class ShotClockDisplay : GPBehavior {
    public UILabel label;
    public UIFilledSprite clockpips;

    public Color greencolor = Color.white;
    public Color redcolor = Color.white;
    public Color color = Color.white;

    public UISprite clockGlowRing;

    private bool isTimerGlowing = false;
    private bool isTimerAnimating = false;

    int currentSecondsAsInt = int.MaxValue;

	void Awake() {
        ShotClock.onTimeAdded += OnTimeAdded;
        clockGlowRing.alpha = 0f;
    }

	void Update () {
        var seconds = Mathf.CeilToInt(ShotClock.Seconds);

        // For example, 45 seconds left with a maximum of 60 fills the pips to 0.75.
        clockpips.fillAmount = seconds / (float) ShotClock.maximumTime;
        
        // While the '+time' text is showing, the clock text is left alone.
        if (!isTimerAnimating && currentSecondsAsInt != seconds) {
            currentSecondsAsInt = seconds;
            var minutes = seconds / 60;
            var secs = seconds % 60;

            // For example, 75 seconds shows as 1:15.
            label.text = string.Format("{2}{0}:{1:00}", minutes, Mathf.Abs(secs), secs < 0 ? "-" : string.Empty);

            if (ShotClock.Seconds <= 10 && !isTimerGlowing) {
                isTimerGlowing = true;
                label.color = redcolor;
            }

            if (ShotClock.Seconds > 10 && isTimerGlowing) {
                isTimerGlowing = false;
                label.color = color;
            }
        }
    }

    private void OnTimeAdded(float time) {
        // Gains under one second, such as 0.5, and zero change nothing.
        if (time >= 1) {
            ShowClockGlow(greencolor);

            if (!isTimerAnimating) {
                var secs = Mathf.CeilToInt(time);
                label.text = string.Format("+{0}:{1:00}", secs / 60, secs % 60);
                isTimerAnimating = true;
                var tween = TweenColor.Begin(label.gameObject, 0.05f, new Color(0f, 1f, 0f));
                tween.onFinished = OnTimerGlowFinished;
                tween.Play(true);
            }

        } else if (time < 0) {
            ShowClockGlow(redcolor);
        }
    }

    /// <summary>
    /// The forward tween to green has finished; replaying it backwards with the fade handler
    /// returns the label to its earlier colour.
    /// </summary>
    private void OnTimerGlowFinished(UITweener tweener) {
        tweener.enabled = false;

        // Fade colors back to white
        tweener.delay = 0.4f;
        tweener.onFinished = OnTimerFadeFinished;
        tweener.Play(false);
        tweener.delay = 0f;

    }

    private void OnTimerFadeFinished(UITweener tweener) {
        isTimerAnimating = false;
        // The '+time' text replaced the clock, so Update redraws it even if the second is unchanged.
        currentSecondsAsInt = int.MaxValue;
    }

    /// <summary>
    /// Tweens the ring toward the colour over 0.05 seconds; OnClockGlowFinished then reverses it
    /// with a 0.1-second duration.
    /// </summary>
    private void ShowClockGlow(Color color) {
        clockGlowRing.color = color;
        clockGlowRing.alpha = 0f;

        var tween = TweenColor.Begin(clockGlowRing.gameObject, 0.05f, color);
        tween.onFinished = OnClockGlowFinished;

    }

    private void OnClockGlowFinished(UITweener tweener) {
        TweenColor tColor = (TweenColor) tweener;
        tColor.enabled = false;
        // Fade colors back to white
        tColor.delay = 0.4f;
        tColor.duration = 0.1f;
        tColor.Play(false);
        tColor.delay = 0f;
    }

    void OnDestroy(){
        ShotClock.onTimeAdded -= OnTimeAdded;
    }
}
