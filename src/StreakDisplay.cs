/*
 * Shows the streak level as lit or gray stars and a fill meter. It refreshes once at Start and on
 * every onStreakChanged, and runs a scale tween during an all-star streak.
 */
using UnityEngine;

public class StreakDisplay	: GPBehavior
{
	public GameObject[]		grayStars;
	public GameObject[]		stars;
	public UIFilledSprite	streakProgress;
	public UISlicedSprite	streakBG;
	public TweenScale		tweenScale;
	public GameObject		starsObject;

	// Unity lifecycle

	void Start()
	{
		Messenger.onStreakChanged += OnStreakChanged;
		this.streakProgress.fillAmount = 0.0f;
		OnStreakChanged();
	}

	// Unity message instance

	void OnDestroy()
	{
		Messenger.onStreakChanged -= OnStreakChanged;
	}

	// Events

	void OnStreakChanged()
	{
		int level = Scorekeeper.score.streakLevel;

		streakBG.spriteName = "streakmeter_empty" + level.ToString();
		streakProgress.spriteName = "streakmeter" + level.ToString();

		// Update the stars
		int i;
		// The first level stars are lit and the rest are gray; stars needs at least as many
		// entries as grayStars.
		for (i = 0; i < level; ++i)
		{
			this.stars[i].active = true;
			this.grayStars[i].active = false;
		}
		for ( ; i < this.grayStars.Length; ++i)
		{
			this.stars[i].active = false;
			this.grayStars[i].active = true;
		}

		// Update the progress
		if (level == Scorekeeper.unitsForStreakLevel.Length)
		{
			// Last streak and full, max it out
			this.streakBG.spriteName = "streakmeter_empty2";
			this.streakProgress.spriteName = "streakmeter2";
			this.streakProgress.fillAmount = 1.0f;
		}
		else
		{
			// Fill is units over cap; for example, 3 units against a cap of 4 gives 0.75.
			float cap = (int)Scorekeeper.unitsForStreakLevel[level];
			this.streakProgress.fillAmount = Scorekeeper.score.streakUnits / cap;
		}

		// Update ALL STAR
		if (Scorekeeper.inAllStarStreak)
		{
			// The tween starts only when it is not already running, so repeated changes do not
			// restart it. Leaving the all-star streak stops it and resets the scale to one.
			if (!tweenScale.enabled)
			{
				tweenScale.Reset();
				tweenScale.Play(true);
			}
		}
		else
		{
			if (tweenScale.enabled)
			{
				tweenScale.enabled = false;
				starsObject.transform.localScale = Vector3.one;
			}
		}
	}
}
