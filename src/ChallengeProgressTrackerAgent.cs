using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Config = ELMERIA.Config;

/// <summary>
/// Trackers are keyed by guid. City completion is cached in a set that is only added to, apart from
/// Clear.
/// </summary>
public static class ChallengeProgressTrackerAgent
{
    private static Dictionary<string, ChallengeProgressTracker> challengeProgressTrackers = new Dictionary<string, ChallengeProgressTracker>();
    private static HashSet<int> completedSPCities = new HashSet<int>();
    private static Config.StringOption data = null;

    static ChallengeProgressTrackerAgent()
    {
        data = Config.GetString("challengeProgressTrackers");
        WebAgent.HandleWebResults("challengeProgressTrackers", ChallengeProgressTrackersHandler, false);
		// Loading happens in the static constructor, before Initialize runs.
		LoadData();

        ChallengeTrackerLogic.Initialize();
    }

    public static void Initialize()
    {

    }

    /// This should be called when the player logs out,
    /// so we don't have data from a user to the next.
    public static void Clear()
    {
        challengeProgressTrackers.Clear();
        // Completion is derived from the trackers, so both collections are cleared together.
        completedSPCities.Clear();
        data.Set("Empty");
    }

    public static bool SendProgressTrackersFromServer()
    {
        // The literal "Empty" marks a cache that has never been written.
        return data == "Empty";
    }

    private static void LoadData()
    {
        if (data != "Empty")
        {
            ChallengeProgressTracker[] data_trackers;
            Reflect.FromJson(out data_trackers, data);
            Array.ForEach(data_trackers, ProcessTracker);

            // City completion is rebuilt only when cached data was loaded.
            UpdateSPCityCompletionByArray();
        }
    }

    public static void SaveData()
    {
        ChallengeProgressTracker[] trackers = challengeProgressTrackers.Values.ToArray();
        string json;
        Reflect.ToJson(out json, trackers);
        data.Set(json);
    }

    public static void ProcessTracker(ChallengeProgressTracker remoteTracker)
    {
        /// We try to get the local one, to see if we have to update it.
        ChallengeProgressTracker localTracker;
        if (challengeProgressTrackers.TryGetValue(remoteTracker.guid, out localTracker))
        {
            if (localTracker.isDirty == false)
            {
                localTracker.CopyData(remoteTracker);
            }
            else
            {
                // A dirty tracker keeps its local data until the server sends an identical copy.
                if (localTracker.CompareData(remoteTracker) == true)
                    localTracker.isDirty = false;
            }
        }
        else
        {
            challengeProgressTrackers[remoteTracker.guid] = remoteTracker;
        }
    }

    public static ChallengeProgressTracker GetChallengeProgressTrackerByGuid(string guid)
    {
        // Throws for an unknown guid. The Find methods below return null instead.
        return challengeProgressTrackers[guid];
    }

    private static void ChallengeProgressTrackersHandler(object json, ref bool interrupt)
    {
        /// We'll get an arrays with the challenges that changed (by either progressing or completing)
        ChallengeProgressTracker[] serverTrackers;
        Reflect.FromJson(out serverTrackers, json);

        Array.ForEach(serverTrackers, ProcessTracker);

        // Must follow the merge so the newly completed trackers are counted.
        UpdateSPCityCompletionByArray();

        // Unlike the achievement trackers, completed ones are kept here, because city completion
        // is worked out from them.
        ChallengeProgressTrackerAgent.SaveData();
    }

    public static ChallengeProgressTracker FindTrackerBySPCityChallenge(SPCityChallenge spCityChallenge)
    {
        foreach (ChallengeProgressTracker tracker in challengeProgressTrackers.Values)
        {
            // Returns the first match in dictionary order, which is not defined when several
            // trackers match.
            if (tracker.sp_city == spCityChallenge.sp_city && tracker.challenge == spCityChallenge.challenge)
            {
                return tracker;
            }
        }
        return null;
    }

    public static ChallengeProgressTracker FindTrackerBySPDivisionChallenge(SPDivision spDivision, Challenge challenge)
    {
        foreach (ChallengeProgressTracker a in challengeProgressTrackers.Values)
        {
            if (a.sp_division == spDivision.id && a.challenge == challenge.id && a.isCompleted == false)
            {
                return a;
            }
        }
        return null;
    }

    public static List<ChallengeProgressTracker> FindTrackersBySPCity(SPCity spCity)
    {
        List<ChallengeProgressTracker> trackers = new List<ChallengeProgressTracker>();
        foreach (ChallengeProgressTracker tracker in challengeProgressTrackers.Values)
        {
            // sp_division 0 marks a city tracker, as opposed to a division tracker.
            if (tracker.sp_division == 0 && tracker.sp_city == spCity.id)
            {
                trackers.Add(tracker);
            }
        }
        return trackers;
    }

    public static List<ChallengeProgressTracker> FindTrackersBySPDivision(SPDivision spDivision)
    {
        List<ChallengeProgressTracker> trackers = new List<ChallengeProgressTracker>();
        foreach (ChallengeProgressTracker tracker in challengeProgressTrackers.Values)
        {
            // Completed division trackers are left out, unlike FindTrackersBySPCity.
            if (tracker.sp_division == spDivision.id && tracker.isCompleted == false)
            {
                trackers.Add(tracker);
            }
        }
        return trackers;
    }

    /// <summary>
    /// Scans through all challenge trackers to find completed ones that belong on records to completed sp cities.
    /// In fact it searches all active trackers for a spcity (none = 0 and in fact some), and then sees if they
    /// are completed.
    /// It needs to be called each time a tracker has been processed.
    /// </summary>
    private static void UpdateSPCityCompletionByArray()
    {
        foreach (ChallengeProgressTracker tracker in challengeProgressTrackers.Values)
        {
            // Only looks at cities with at least one completed tracker that are not yet marked.
            // UpdateSPCityCompletion then requires all of the city's trackers to be complete.
            if (tracker.sp_city > 0 && completedSPCities.Contains(tracker.sp_city) == false 
                && tracker.isCompleted == true)
            {
                UpdateSPCityCompletion(tracker.sp_city);
            }
        }
    }

    /// <summary>
    /// Scans through all challenge trackers to find challenges that belong to the argument city.
    /// It searches all active trackers for a city given by the user argument, and if they
    /// are completed at least one of them, then the city is completed.
    /// </summary>
    /// <param name="sp_city">Id of a city.</param>
    public static void UpdateSPCityCompletion(int sp_city)
    {
        bool foundSelectedCity = false; /// Won't mark the city unless it has at least one tracker
        foreach (ChallengeProgressTracker tracker in challengeProgressTrackers.Values)
        {
            // Division trackers never count toward a city, even when their sp_city matches.
            if (tracker.sp_division > 0 || tracker.sp_city != sp_city)
                continue;

            foundSelectedCity = true;
            if (tracker.isCompleted == false)
            {
                // One unfinished tracker keeps the city open. A city that has already been marked
                // is never removed.
                return;
            }
        }

        if (foundSelectedCity)
            completedSPCities.Add(sp_city);
    }

    /// <summary>
    /// Determines whether an sp city is completed? Simply returns if its marker exists in this set.
    /// To change the set members, use UpdateSPCityCompletion.
    /// </summary>
    /// <returns><c>true</c> if this instance is sp city completed the specified sp_city; otherwise, <c>false</c>.</returns>
    /// <param name="sp_city">Ids of a city.</param>
    public static bool IsSPCityCompleted(int sp_city)
    {
        // Reflects only the last update, not a fresh scan of the trackers.
        return completedSPCities.Contains(sp_city);
    }

    public static int GetCompletedCityCount()
    {
        return completedSPCities.Count;
    }




    /// <summary>
    /// Dirty flags are not cleared here. The server's matching echo clears them.
    /// </summary>
    public static void UpdateServer()
    {
        List<ChallengeProgressTracker> dirtyTrackers = new List<ChallengeProgressTracker>();
        foreach (var tracker in challengeProgressTrackers.Values)
        {
            if (tracker.isDirty == false)   /// Skip not changed tracker
                continue;

            dirtyTrackers.Add(tracker);
        }

        if (dirtyTrackers.Count == 0)
            return; /// Nothing to send to server

        ArrayList trackers = Reflect.ToObject(dirtyTrackers.ToArray()) as ArrayList;

        Hashtable args = new Hashtable();
        args["trackers"] = trackers;

        WebRequest webRequest = new WebRequest("playercourt/challengetrackers", args);
        webRequest.Submit(true);
    }
}
