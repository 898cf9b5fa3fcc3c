/*
 * Base for trackers that advance one challenge's progress from game events. Configure loads the
 * challenge, resets non-cumulative progress and sets up the time window, then calls the subclass
 * hook; subclasses override the OnProgress overloads. SimpleProgress counts events, optionally
 * within a sliding time window, and calls Completed when the target is reached. Completed
 * unsubscribes, marks the tracker done, awards coins, reports analytics and updates city
 * completion, then raises onChallengeCompleted.
 */
using System.Collections.Generic;
using UnityEngine;

internal class ChallengeTracker : GPBehavior
{
	public delegate void OnChallengeProgress(ChallengeProgressTracker tracker);

	public delegate void OnChallengeCompleted(ChallengeProgressTracker tracker);

	public static event OnChallengeProgress onChallengeProgress;

	public static event OnChallengeCompleted onChallengeCompleted;

	public ChallengeProgressTracker challengeProgressTracker;

	/// <summary>
	/// Size of the sliding window of event times; 0 means events are simply totalled.
	/// </summary>
	protected int timeMarkersMax;

	protected Challenge challengeObj;

	protected List<float> timeMarkers = new List<float>();

	public void Configure()
	{
		this.challengeObj = this.GetChallenge();

		if (!this.challengeObj.cumulative)
		{
			this.ResetProgress();
		}

		if (this.challengeObj.HasExtraParam("elapsed"))
		{
			// The window holds param0 markers, the same count that completes the challenge.
			this.timeMarkersMax = this.challengeProgressTracker.param0;
		}

		this.ConfigureChallengeTracker();
	}

	protected virtual void ConfigureChallengeTracker() { }

	public virtual void OnProgress() { }
	public virtual void OnProgress(int progress) { }
	public virtual void OnProgress(Ball ball) { }
	public virtual void OnProgress(Ball ball, TargetTag targetTag) { }

	public void Deactivate()
	{
		//All
		Messenger.onShotMade -= this.OnProgress;
		// Removing a handler that was never added does nothing, so each overload is removed from
		// each event a subclass might use.
		Messenger.onAssist -= this.OnProgress;
		Messenger.onSteal -= this.OnProgress;
		Messenger.onHitActive -= this.OnProgress;
		Messenger.onHitActive -= this.OnProgress;
		Messenger.onMissed -= this.OnProgress;
		Messenger.onSpinTokensAwarded -= this.OnProgress;
		Messenger.onPointsAwarded -= this.OnProgress;
		Messenger.onPowerUpApplied -= this.OnProgress;
		Messenger.onPowerDownAvoided -= this.OnProgress;
		Messenger.onPowerUpBallsWon -= this.OnProgress;
		Messenger.onCoinWon -= this.OnProgress;
		Messenger.onPrizesWon -= this.OnProgress;
		Messenger.onShootingGameEnd -= this.OnProgress;
		Messenger.onClockExpiredWithBalls -= this.OnProgress;
		Messenger.onAllStarStreakStart -= this.OnProgress;

		this.DeactivateChallengeTracker();
	}
	
	protected virtual void DeactivateChallengeTracker() { }
	
	public void OnDestroy()
	{
		this.Deactivate();
	}

	protected Challenge GetChallenge()
	{
		return this.challengeProgressTracker.Challenge;
	}

	protected void ResetProgress()
	{
		this.challengeProgressTracker.progress = 0;

		this.timeMarkers.Clear();

		if (onChallengeProgress != null)
			onChallengeProgress(this.challengeProgressTracker);
	}

	protected float AddTimeMarker()
	{
		float elapsedTime = 0;
		// Keeps at most timeMarkersMax timestamps, dropping the oldest, and returns
		// oldest-to-newest span; e.g. max 3 with marks 1.0, 2.5, 4.0 returns 3.0. Returns 0
		// without a window.
		if (this.timeMarkersMax > 0)
		{
			if (this.timeMarkers.Count == this.timeMarkersMax)
			{
				this.timeMarkers.RemoveAt(0);
			}

			// Real time since startup, so pauses or slow motion via timeScale don't stretch the
			// window.
			this.timeMarkers.Add(Time.realtimeSinceStartup);
			elapsedTime = this.timeMarkers[this.timeMarkers.Count - 1] - this.timeMarkers[0];
		}

		return elapsedTime;
	}

	protected void SimpleProgress(int increment)
	{
		float elapsedTime = this.AddTimeMarker();

		// In window mode progress is the number of markers held, not a running total, so increment
		// is ignored.
		this.challengeProgressTracker.progress = this.timeMarkersMax > 0 ? this.timeMarkers.Count :
												this.challengeProgressTracker.progress + increment;
		
		if (this.challengeProgressTracker.IsCumulative)
		{
			this.challengeProgressTracker.isDirty = true;
		}
		
		if (this.challengeProgressTracker.progress >= this.challengeProgressTracker.param0)
		{
			// param1 is a time limit in seconds, 0 meaning none; e.g. param0 3 and param1 5 need
			// three events within 5 seconds. Without a window elapsedTime is 0, so any limit
			// passes.
			if (this.challengeProgressTracker.param1 == 0 || elapsedTime <= this.challengeProgressTracker.param1)
			{
				this.Completed();
			}
		}

		if (onChallengeProgress != null)
			onChallengeProgress(this.challengeProgressTracker);
	}

	protected void Completed()
	{
		// Unsubscribes first so no further events reach this tracker after completion.
		this.Deactivate();
		this.challengeProgressTracker.isDirty    = true;
		this.challengeProgressTracker.isCompleted = true;
		
		var properties = new Dictionary<string, string>();
		properties.Add("type", this.challengeObj.challenge_type.ToString());
		properties.Add("target", this.challengeObj.target_tag.ToString());
		properties.Add("description", this.challengeObj.description);
		properties.Add("coins", this.challengeProgressTracker.coins.ToString());

		// Division challenges report here; those without a division go through the city branch
		// below.
		if (this.challengeProgressTracker.sp_division > 0)
		{
			SPDivision sp_division = SPDivisionAgent.GetSPDivisionById(this.challengeProgressTracker.sp_division);
			properties.Add("division", sp_division.display_name);
			
			if (this.challengeProgressTracker.sp_city != 0)
			{
				SPCity sp_city = SPCityAgent.GetSPCityById(this.challengeProgressTracker.sp_city);
				properties.Add("city", sp_city.code_name);
			}
			
			properties.Add("level", this.challengeProgressTracker.level.ToString());
			Analytics.TriggerEvent("Division Challenge Completed", properties);
		}

		PlayerAgent.AddOrRemoveCoin(this.challengeProgressTracker.coins);
		
		if (this.challengeProgressTracker.sp_division == 0)
		{
			SPCity sp_city = this.challengeProgressTracker.SPCity;
			
			ChallengeProgressTrackerAgent.UpdateSPCityCompletion(sp_city.id);
			
			if (sp_city.IsCompleted)
			{
				Messenger.OnSPCityCompleted(sp_city.id);
				
				var properties2 = new Dictionary<string, string>();
				properties2.Add("city", sp_city.code_name);
				
				Analytics.TriggerEvent("City Completed", properties2);
			}

			// City is added to the same properties only for non-division challenges.
			properties.Add("city", sp_city.code_name);
			Analytics.TriggerEvent("SP Challenge Completed", properties);
		}
		
		if (onChallengeCompleted != null)
			onChallengeCompleted(this.challengeProgressTracker);
	}
}
