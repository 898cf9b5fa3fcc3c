/*
 * Keeps a label showing spin tokens won. Each award restarts a colour tween and rereads the count,
 * and when the tween finishes the label returns to the colour captured in Awake.
 */
using UnityEngine;

class SpinTokenDisplay	: GPBehavior
{
	public UILabel label;
	public TweenColor tweenColor;

	private Color initialColor;

	// Unity lifecycle

	void Awake ()
	{
		Messenger.onSpinTokensAwarded += OnSpinTokensAwarded;

		this.label.text = Scorekeeper.score.spinTokensWon.ToString();
		this.initialColor = this.label.color;

		this.tweenColor.onFinished = OnTweenColorFinished;
	}

	// Unity message instance

	void OnDestroy()
	{
		Messenger.onSpinTokensAwarded -= OnSpinTokensAwarded;
	}

	// Events

	void OnTweenColorFinished(UITweener tweener)
	{
		this.label.color = initialColor;
	}

	void OnSpinTokensAwarded(int tokens)
	{
		this.tweenColor.Reset();
		this.tweenColor.Play(true);
		this.label.text = Scorekeeper.score.spinTokensWon.ToString();
	}
}
