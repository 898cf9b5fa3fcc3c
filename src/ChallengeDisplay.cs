/*
 * Shows completed-challenge popups one at a time, in the order they finish. Each completed tracker
 * is queued, and the head of the queue is the one on screen. Show plays the intro and schedules
 * Hide after 1.5 s; Hide plays the outro. When the outro ends, OnOutroFinished dequeues the shown
 * tracker and shows the next one. Awake calls OnOutroFinished first so the sprites start hidden
 * while the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class ChallengeDisplay : GPBehavior
{
	public UISprite checkmark;

	public UILabel debug;

	public UISprite icon;

	private Queue<ChallengeProgressTracker> completedTrackers = new Queue<ChallengeProgressTracker>();

	// Unity lifecycle

	void Awake ()
	{
		OnOutroFinished();
		ChallengeTracker.onChallengeProgress += OnChallengeProgress;
		ChallengeTracker.onChallengeCompleted += OnChallengeCompleted;
	}

	// Unity message instance

	void OnDestroy()
	{
		ChallengeTracker.onChallengeProgress -= OnChallengeProgress;
		ChallengeTracker.onChallengeCompleted -= OnChallengeCompleted;
	}

	void OnOutroFinished()
	{
		this.checkmark.enabled = false;
		this.debug.enabled = false;
		this.icon.enabled = false;
		if (this.completedTrackers.Count > 0)
		{
			this.completedTrackers.Dequeue();
		}
		if (this.completedTrackers.Count > 0)
		{
			ChallengeProgressTracker t = this.completedTrackers.Peek();
			this.Show(t);
		}
	}

	void Hide()
	{
		animation.Play("outro");
		Invoke("OnOutroFinished", animation["outro"].length);
	}

	void Show(ChallengeProgressTracker tracker)
	{
		Challenge c = tracker.Challenge;
		// The icon name is lowercased before it is added to the sprite prefix.
		this.icon.spriteName = "challenges_icon_" + c.icon.ToLower();
		this.icon.enabled = true;
		this.checkmark.enabled = true;
		animation.Play("intro");
		CancelInvoke("Hide");
		Invoke("Hide", 1.5f);

		EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Unlocked, "Challenge", 0);
	}

	// Listener methods

	void OnChallengeProgress(ChallengeProgressTracker tracker)
	{
	}

	void OnChallengeCompleted(ChallengeProgressTracker tracker)
	{
		this.completedTrackers.Enqueue(tracker);
		// A count of 1 means nothing was showing, so this tracker starts now. Any later tracker
		// waits for OnOutroFinished.
		if (this.completedTrackers.Count == 1)
		{
			ChallengeProgressTracker t = this.completedTrackers.Peek();
			this.Show(t);
		}
	}
}
