/*
 * Shows each completed achievement in turn on a results screen, ordered by list_order, with its
 * title, trophy sprite and badge sprite. IsValid reports whether there is anything to show. It
 * fills the static tracker array from the game's completed achievements and sets the flow's
 * advance time to the per-item time multiplied by the count. Start resets the index and launches
 * ShowNextAchievement, which chains itself by timer; OnManualAdvance can also start it whenever
 * busy is clear. OnDestroy clears the shared static state so that the next EnsureTrackerArray call
 * rebuilds it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

class AchievementsScreenLogic
	: GPBehavior
{
	public UILabel
		title;

	public UIAtlas[]
		atlases;

	public UISprite
		badge,
		trophy;

	/// <summary>
	/// Index of the achievement on screen; -1 means none yet, so the pre-increment in
	/// ShowNextAchievement yields 0 for the first one.
	/// </summary>
	static int trackerIndex = 0;

	static ELMERIA.Config.
		FloatOption advanceTime;

	static bool
		busy = false;

	public static string[] screen = { "Achievements Screen" };

	/// <summary>
	/// Static so that the static IsValid and the instance methods share one array; null means it
	/// must be rebuilt.
	/// </summary>
	static AchievementProgressTracker[] trackers;
	

	void OnDestroy()
	{
		trackers = null;
		trackerIndex = -1;
	}

	static void EnsureTrackerArray()
	{
		// The array is built once and reused until OnDestroy or a first-cycle IsValid sets it back
		// to null.
		if (trackers != null) return;

		trackers = ShootingGame.Instance.completedAchievements.ToArray<AchievementProgressTracker>();
	}

	void Start()
	{
		EnsureTrackerArray();

		busy = false;
		ScreenFlowAdvance.onManualAdvance = this.OnManualAdvance;
		Array.Sort(trackers,
			(AchievementProgressTracker a, AchievementProgressTracker b) =>
				{ return a.Achievement.list_order.CompareTo(b.Achievement.list_order); });

		trackerIndex = -1;

		StartCoroutine(ShowNextAchievement());
	}

	void OnManualAdvance()
	{
		if (busy) return;

		StartCoroutine(ShowNextAchievement());
	}

	public static bool IsValid(ref bool wait)
	{
		// On the first cycle the cached array is dropped so that the current completed
		// achievements are read again.
		if (ScreenFlow.isFirstCycle) trackers = null;
		EnsureTrackerArray();

		advanceTime = ELMERIA.Config.GetFloat("flowAdvanceTime");
		// The screen gets one slot per achievement; for example, an option value of 2.5 and 3
		// trackers give 7.5 seconds.
		ScreenFlow.advanceTime = (float)advanceTime * trackers.Length;

		return trackers.Length > 0;
	}

	IEnumerator ShowNextAchievement()
	{
		float animTime = animation["outro"].length;
		// The time left in each slot after the outro; for example, 3.0 per slot and a 0.5 second
		// outro leave 2.5 seconds of waiting after the intro starts.
		float waitTime = (float)advanceTime - animTime;

		busy = true;
		// The index is captured here so that the code below can tell whether a manual advance
		// moved on while this coroutine was waiting.
		int currentTracker = ++trackerIndex;
		// Once past the last entry, the advance time is zeroed and the flow resumes, which ends
		// this screen.
		if (trackerIndex >= trackers.Length)
		{
			ScreenFlow.advanceTime = 0.0f;
			ScreenFlow.Resume();
			yield break;
		}

		// The first entry skips the outro because nothing is on screen yet.
		if (currentTracker != 0)
		{
			animation.Play("outro");
			yield return new WaitForSeconds(animTime);
		}

		Achievement achievement = trackers[trackerIndex].Achievement;
		title.text = achievement.pretty_name;

		trophy.spriteName = achievement.trophy_type;
		trophy.MakePixelPerfect();

		string
			iconName = achievement.icon;
		
		// Achievements without an icon fall back to the team code name of their city.
		if (string.IsNullOrEmpty(iconName))
			iconName = achievement.SPCity.Team.code_name;

		// The loop does not stop at a match, so when several atlases hold the sprite the last one
		// wins.
		for (int i = 0; i < atlases.Length; i++)
		{
			if (atlases[i].GetSprite(iconName) != null)
			{
				badge.atlas = atlases[i];
				badge.spriteName = iconName;
				badge.MakePixelPerfect();
			}
		}
		
		if (ScreenFlow.isFirstCycle)
		{
			EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Unlocked, "Achievement");
		}

		// busy stays set for twice the outro length, so manual advances are ignored until then.
		Invoke("OnTransitionFinished", animTime * 2.0f);
		animation.Play("intro", PlayMode.StopAll);
		yield return new WaitForSeconds(waitTime);

		// The chain continues only if no newer invocation has advanced the index meanwhile;
		// otherwise that newer coroutine owns the sequence.
		if (currentTracker == trackerIndex)
			yield return StartCoroutine(ShowNextAchievement());
	}

	void OnTransitionFinished()
	{
		busy = false;
	}
}
