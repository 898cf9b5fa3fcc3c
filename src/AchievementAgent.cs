/*
 * Keeps achievement definitions from the "achievements" web results, indexed by id. The static
 * constructor registers the handler. The empty Initialize only forces that constructor to run, so
 * it must be called before those results arrive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class AchievementAgent
{
    static Dictionary<int, Achievement> achievements; /// <int id, Achievement>

    static AchievementAgent()
    {
        achievements = new Dictionary<int, Achievement>();
        WebAgent.HandleWebResults("achievements", AchievementsHandler, false);
    }

    public static Dictionary<int, Achievement> Achievements
    {
        get { return achievements; }
    }

    public static void Initialize()
    {

    }

    /// <summary>
    /// Finds an achievement.
    /// </summary>
    public static Achievement GetAchievementById(int id)
    {
        // Indexes directly, so an id that has not arrived yet throws KeyNotFoundException.
        return achievements[id];
    }

    private static void AchievementsHandler(object json, ref bool interrupt)
    {
        ArrayList achievementsJson = (ArrayList)json;

        foreach (Hashtable achievementsItem in achievementsJson)
        {
            Achievement achievement = null;
            Reflect.FromJson(out achievement, achievementsItem);
            // Reflection fills the plain fields first, and then the raw extra_params Hashtable is
            // attached as received.
            achievement.extra_params = (Hashtable)achievementsItem["extra_params"];
            // A repeated id replaces the stored object rather than updating it.
            achievements[achievement.id] = achievement;
        }
    }
}
