using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Lists division or city challenges and, after an expired cycle, animates removed challenges into
/// new ones.
/// </summary>
class ChallengesScreen : GPBehavior {
	// Do not modify! (Used by ScreenFlow.)
	public static string[] screen = new string[] { "Team Background Screen", "Challenges Screen" };
	
	
	// This list needs to be in 3 point to 1 point order from top to bottom.
	public Transform[] itemParents;


	public ChallengesScreen() {}


	void Start() {
		ViewManager.Tag("Screen");
		
		var court = Broker.SelectedCourt;
		// Assumes a selected court that has an SP city; IsValid guards the court but not the city.
		var spCity = court.SPCity;
		var spDivision = SPDivisionAgent.FindSPDivisionBySPCity(spCity.id); // if it's null, then the current challenges will be in the city; otherwise, in the Division
		
		var isDisplayingDefaultChallenges = false;
		var completedChallenges = ShootingGame.Instance == null ? null : ShootingGame.Instance.completedChallenges;
		var chosenTrackersCount = 0;
		// See if we're on a fresh DC, or in the middle of a session.
		List<ChallengeProgressTracker> chosenTrackers = null;
		Queue<ChallengeProgressTracker> newChallenges = null; // challenge trackers that were not in the previous set
		HashSet<ChallengeProgressTracker> unavailableChallenges = null;
		
		
		if (ShootingGame.Instance != null) {
			// Use the challenges that the player saw going into the court.
			chosenTrackers = Broker.currentChallenges;
			
			// If the challenge cycle is expired, and we're at/unlocked the SPDivision, then we need to determine which challenges to use.
			// There might be a change from what the player originally started with...
			if (ShotClock.IsExpired && spDivision != null && spDivision.IsUnlocked) {
				var storedTrackers = ChallengeProgressTrackerAgent.FindTrackersBySPDivision(spDivision);

				if (ScreenFlow.isFirstCycle == false) {
					// If we changed the DC, then just show DC challenges.
					chosenTrackers = storedTrackers;
				}
				else {
					// Figure out which challenges we're supposed to show...
					unavailableChallenges = new HashSet<ChallengeProgressTracker>(chosenTrackers);
					newChallenges = new Queue<ChallengeProgressTracker>();
					
					// Stored trackers not shown before are queued in order, and each swapped-out
					// item dequeues one.
					for (var i = 0; i < storedTrackers.Count; ++i) {
						var storedTracker = storedTrackers[i];
						if (unavailableChallenges.Contains(storedTracker)) {
							continue;
						}
						
						// We must unlock new challenges.
						newChallenges.Enqueue(storedTracker);
					}
					
					// Subtract (cancel out) what we need to keep.
					unavailableChallenges.ExceptWith(storedTrackers);
					
					// If challenge trackers were removed, we're swapping them out for new ones,
					// so show for 12 seconds and override manual advances.
					if (unavailableChallenges.Count > 0) {
						// 12 is in the same units ScreenFlow uses for advanceTime; clearing manual
						// advance lets the swap animation finish.
						ScreenFlow.advanceTime = 12;
						ScreenFlowAdvance.onManualAdvance = null;
						
						EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Unlocked, "Challenge", 0);
					}
				}
			}
		}
		else if (spDivision != null && spDivision.IsUnlocked) {
			chosenTrackers = ChallengeProgressTrackerAgent.FindTrackersBySPDivision(spDivision);
		}
		else {
			// spDivision is null or not unlocked.
			chosenTrackers = ChallengeProgressTrackerAgent.FindTrackersBySPCity(spCity);
			// With no saved trackers the city's default challenges are shown, so the count comes
			// from sp_city_challenges.
			if (chosenTrackers.Count == 0) { // If the tracker doesn't exist for this in the database, then use the City's values (yet DON'T push to server)
				// This only gets run once, because after you meet the challenge, you'll have an instance in the database forevermore.
				isDisplayingDefaultChallenges = true;
				chosenTrackersCount = spCity.sp_city_challenges.Length;
			}
		}
		
		if (!isDisplayingDefaultChallenges) { chosenTrackersCount = chosenTrackers.Count; }


		// Fill in challenges.
		string text = null, icon = null;
		int coins = 0;
		bool isCompleted = false;
		ChallengeProgressTracker tracker = null;
		for (var i = 0; i < itemParents.Length; ++i) {
			// Slots beyond the available challenges are hidden and left out of the layout below.
			if (i >= chosenTrackersCount) {
				// Don't show the challenges if there is none defined on the server for this one (some branch of the tree).
				// (Or, this is a leftover child that's not needed for this particular instance.)
				NGUITools.SetActive(itemParents[i].gameObject, false);
				continue;
			}

			
			if (isDisplayingDefaultChallenges) {
				// No tracker for this city, so display the default challenge from the SPCity.
				spCity.ChallengeDetails(i, out text, out icon);
				coins = 0;
				isCompleted = false;
			}
			else {
				// Display what the database tells us to for this tracker.
				tracker = chosenTrackers[i];

				// We should always get the challenge details at the sp city level that the Tracker declares.
				var itemCity = tracker.sp_city > 0 ? tracker.SPCity : spCity;
				itemCity.ChallengeDetails(tracker, out text, out icon);
				coins = tracker.coins;
				isCompleted = tracker.isCompleted;
			}

			var item = itemParents[i].GetComponentInChildren<ChallengeItem>();
			
			// Determine whether this challenge tracker is being swapped out for a new one.
			if (unavailableChallenges != null && unavailableChallenges.Contains(tracker)) {
				if (tracker.sp_division == 0) {
					// With no division, only the middle slot of three carries the banner text.
					if (i == 1) { // the middle item
						item.swapText.text = "New Division Challenges!\n\nEarn Coin!";
						item.swapText.color = Color.white;
					}
					else {
						NGUITools.SetActive(item.swapText.gameObject, false);
					}
				}
				else {
					item.swapText.text = String.Format("+{0} Coin!", tracker.coins);
				}

				// Dequeue throws if more items are swapped out than there are new trackers.
				item.onOutroCompleted = () => {	// Bound to each item, so it's OK to do.
					var currentTracker = newChallenges.Dequeue();
					var currentItemCity = currentTracker.sp_city > 0 ? currentTracker.SPCity : spCity;
					string currentText, currentIcon;
					currentItemCity.ChallengeDetails(currentTracker, out currentText, out currentIcon);
					ApplyChallengeDetails(item, currentText, currentIcon, false, false, currentTracker.coins);
				};
				item.animation.Play("introNewChallenge");
			}
			else {
				NGUITools.SetActive(item.swapText.gameObject, false);
			}
			
			// The check pulses only for challenges completed in the game just played.
			ApplyChallengeDetails(item, text, icon, isCompleted, completedChallenges != null && completedChallenges.Contains(tracker), coins);
		}
		
		chosenTrackersCount = Mathf.Min(chosenTrackersCount, itemParents.Length);
		// Example: 3 items give height 120 and offset 60, so y = 115, -5, -125. A count of 0
		// divides by zero, giving Infinity.
		var itemHeight = Mathf.FloorToInt(360f / chosenTrackersCount);
		var itemOffset = Mathf.FloorToInt(itemHeight / 2);
		for (var i = 0; i < chosenTrackersCount; ++i) {
			var item = itemParents[i];
			var localPosition = item.localPosition;
			localPosition.y = -(itemHeight * i + itemOffset) + 175; // Lay them out from top to bottom
			item.localPosition = localPosition;
		}
	}

	/// <summary>
	/// text and icon must not be null; coins of 0 or less hide the coin label.
	/// </summary>
	void ApplyChallengeDetails(ChallengeItem item, string text, string icon, bool completed, bool pulse, int coins) {
		item.label.text = text.ToUpper();
		item.icon.spriteName = icon.ToLower();
		NGUITools.SetActive(item.check, completed);
		if (pulse) {
			item.check.animation.Play("ScaleLoop");
		}
		if (coins > 0) {
			item.coins.text = coins.ToString();
			NGUITools.SetActive(item.coins.gameObject, true);
		}
		else {
			NGUITools.SetActive(item.coins.gameObject, false);
		}
	}


	// Needed both for the Main Intro and the Court Intro transitions.
	public static bool IsValid(ref bool wait) {
		return (Broker.SelectedCourt != null && !Broker.SelectedCourt.IsMPCourt);
	}
}
