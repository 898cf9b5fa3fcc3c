using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Config = ELMERIA.Config;

/// <summary>
/// Holds one tracker per achievement id and keeps them in a config string, so progress survives a
/// restart and dirty changes can be sent later.
/// </summary>
public static class AchievementProgressTrackerAgent
{
    private static Dictionary<int, AchievementProgressTracker> achievementProgressTrackers;
    private static Config.StringOption data = null;

    static AchievementProgressTrackerAgent()
    {
        achievementProgressTrackers = new Dictionary<int, AchievementProgressTracker>();
        // The literal "Empty" marks that nothing has been cached yet. Any other value is parsed as
        // a JSON array.
        data = Config.GetString("achievementProgressTrackers");
        WebAgent.HandleWebResults("achievementProgressTrackers", AchievementProgressTrackersHandler, false);
		// Loading runs in the static constructor, so it happens before Initialize or the first
		// handler call.
		LoadData();

        AchievementTrackerLogic.Initialize();
    }

    public static void Initialize()
    {

    }

	public static void Clear()
	{
		achievementProgressTrackers.Clear();
		data.Set("Empty");
	}

    public static bool SendProgressTrackersFromServer()
    {
        // True when no local trackers are cached yet, so the server should send them all.
        return data == "Empty";
    }

    private static void LoadData()
    {
        /// We don't care about the data being null
        /// because it should always have a value,
        /// even if it's an empty array.
        if (data != "Empty")
        {
            AchievementProgressTracker[] data_trackers;
            Reflect.FromJson(out data_trackers, data);
            // Cached trackers go through ProcessTracker like server trackers. A tracker already
            // present and dirty is kept and is only cleared when the data matches.
            Array.ForEach(data_trackers, ProcessTracker);
        }
    }

    public static void SaveData()
    {
        AchievementProgressTracker[] trackers = achievementProgressTrackers.Values.ToArray();
        string json;
        Reflect.ToJson(out json, trackers);
        // The whole dictionary is written each time, including dirty flags, so unsent changes
        // survive a restart.
        data.Set(json);
    }

    public static void ProcessTracker(AchievementProgressTracker remoteTracker)
    {
        /// We try to get the local one, to see if we have to update it.
        AchievementProgressTracker localTracker;

        // Trackers are keyed by achievement_id, so one achievement only ever has one tracker.
        if (achievementProgressTrackers.TryGetValue(remoteTracker.achievement_id, out localTracker))
        {
            /// If we don't have an update (remember to SaveData!),
            /// we simply copy all the data unless needed.

            if (localTracker.isDirty == false)
            {
                // The existing object is updated in place, so references held elsewhere stay
                // valid.
                localTracker.CopyData(remoteTracker);
            }
            /// If we have an update, we need to ignore the first incoming update, simply verify we're a-ok
            else
            {
                /// Once we're ok once, we make this tracker non-dirty.
                if (localTracker.CompareData(remoteTracker) == true)
                    localTracker.isDirty = false;
            }
        }
        else
        {
            // A new tracker stores the incoming object itself, not a copy.
            achievementProgressTrackers[remoteTracker.achievement_id] = remoteTracker;
        }
    }

    public static AchievementProgressTracker GetAchievementProgressTracker(int achievement_id)    // Null on failure
    {
        if (achievementProgressTrackers.ContainsKey(achievement_id))
            return achievementProgressTrackers[achievement_id];
        else
			return null;
    }

    /// <summary>
    /// The server sends only changed trackers. Completed ones are dropped after merging and then
    /// the cache is saved.
    /// </summary>
    private static void AchievementProgressTrackersHandler(object json, ref bool interrupt)
    {
        /// We'll get an arrays with the achievements that changed (by either progressing or completing)
		AchievementProgressTracker[] serverTrackers;
        Reflect.FromJson(out serverTrackers, json);

        // Pass in all trackers by reference to properly save the data
        // Server is responsible for completing an achievement and deleting the tracker.
        // Client tracking goes through the ProcessTracker function.
        Array.ForEach(serverTrackers, ProcessTracker);
        foreach (var serverTracker in serverTrackers)
        {
            if (serverTracker.isCompleted)
            {
                // Completed trackers are removed only after ProcessTracker, so a matching one
                // first clears its dirty flag.
                achievementProgressTrackers.Remove(serverTracker.achievement_id);
            }
        }
        AchievementProgressTrackerAgent.SaveData();
    }

    /// <summary>
    /// Sends dirty trackers only. Flags are cleared later, when the server echoes matching data
    /// back through ProcessTracker.
    /// </summary>
    public static void UpdateServer()
    {
        List<AchievementProgressTracker> dirtyTrackers = new List<AchievementProgressTracker>();
        foreach (var tracker in achievementProgressTrackers.Values)
        {
            if (tracker.isDirty == false)   /// Skip not changed tracker
                continue;

            // Do not send client-side only completion trackers that were "created" by server and is not dirty (never changed)
            if (tracker.id == 0 && tracker.isCompleted)
                continue;     


            dirtyTrackers.Add(tracker);
        }

        if (dirtyTrackers.Count == 0)
            return;         /// No tracker to send to server

        ArrayList trackers = Reflect.ToObject(dirtyTrackers.ToArray()) as ArrayList;

        Hashtable args = new Hashtable();
        args["trackers"] = trackers;

        WebRequest webRequest = new WebRequest("playercourt/achievementtrackers", args);
        webRequest.Submit(true);
    }
}
