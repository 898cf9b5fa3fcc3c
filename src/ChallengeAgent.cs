/*
 * Holds challenge definitions from the "challenges" web results, indexed by id. The static
 * constructor registers the handler, and the empty Initialize only forces it to run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class ChallengeAgent
{
    static Dictionary<int, Challenge> challenges; /// <int id, Challenge>

    static ChallengeAgent()
    {
        challenges = new Dictionary<int, Challenge>();
        WebAgent.HandleWebResults("challenges", ChallengesHandler, false);
    }

    public static void Initialize()
    {

    }

    /// <summary>
    /// Finds an challenge.
    /// </summary>
    public static Challenge GetChallengeById(int id)
    {
        // Throws KeyNotFoundException for an id that has not been received yet.
        return challenges[id];
    }

    private static void ChallengesHandler(object challengesJson, ref bool interrupt)
    {
        // The payload must be an ArrayList of Hashtable items, or the cast and the loop throw.
        ArrayList challengesArrayList = (ArrayList)challengesJson;

        foreach (Hashtable challengesItem in challengesArrayList)
        {
            Challenge challenge = null;
            Reflect.FromJson(out challenge, challengesItem);
            /// Resolve the "extra_params" once we know what the challenge is.
            challenge.extra_params = (Hashtable)challengesItem["extra_params"];
            // A repeated id replaces the stored challenge object.
            challenges[challenge.id] = challenge;
        }
    }
}
