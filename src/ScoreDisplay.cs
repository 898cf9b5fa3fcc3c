/*
 * Keeps a label showing the current score. Each points award restarts a colour tween and rereads
 * Scorekeeper.score.points. When the tween finishes, the label returns to the colour captured in
 * Awake.
 */
using UnityEngine;

class ScoreDisplay : GPBehavior
{
	public UILabel label;
	public TweenColor	tweenColor;

	private Color		initialColor;

	// Unity lifecycle

	void Awake ()
	{
		Messenger.onPointsAwarded += OnPointsAwarded;

		this.label.text = Scorekeeper.score.points.ToString();
		this.initialColor = this.label.color;

		this.tweenColor.onFinished = OnTweenColorFinished;
	}

	// Unity message instance

	void OnDestroy()
	{
		Messenger.onPointsAwarded -= OnPointsAwarded;
	}

	// Events

	void OnTweenColorFinished(UITweener tweener)
	{
		this.label.color = this.initialColor;
	}

	void OnPointsAwarded(int points)
	{
		this.tweenColor.Reset();
		this.tweenColor.Play(true);
		this.label.text = Scorekeeper.score.points.ToString();
	}
}
