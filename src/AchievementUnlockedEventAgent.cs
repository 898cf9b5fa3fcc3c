using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Config = ELMERIA.Config;

/// <summary>
/// Keeps achievement unlocked events by achievement id, caches them in a config string and marks
/// them received.
/// </summary>
public static class AchievementUnlockedEventAgent
{
    public static event Action onReceivedUnlockEvents;
    private static Dictionary<int, AchievementUnlockedEvent> achievementUnlockedEvents;
    private static Config.StringOption data = null;

    public static Dictionary<int, AchievementUnlockedEvent> AchievementUnlockedEvents
    {
        get { return achievementUnlockedEvents; }
    }

    static AchievementUnlockedEventAgent()
    {
        achievementUnlockedEvents = new Dictionary<int, AchievementUnlockedEvent>();
        data = Config.GetString("achievementUnlockedEvents");
        WebAgent.HandleWebResults("achievementUnlockedEvents", AchievementUnlockedEventsHandler, false);
    }

    public static void Initialize()
    {
		// Unlike the progress trackers, loading waits for Initialize, so subscribers added earlier
		// hear onReceivedUnlockEvents.
		LoadData();
    }

	public static void Clear()
	{
		achievementUnlockedEvents.Clear();
		data.Set("Empty");
	}

    /// If there is no achievement progress cached, send it from server
    public static bool SendUnlockedEventsFromServer()
    {
        return data == "Empty";
    }

    private static void LoadData()
    {
        /// We don't care about the data being null
        /// because it should always have a value,
        /// even if it's an empty array.
        if (data != "Empty")
        {
            AchievementUnlockedEvent[] unlockedEvents;
            Reflect.FromJson(out unlockedEvents, data);
            Array.ForEach(unlockedEvents, ProcessEvent);
        }

        // Raised even when nothing was cached.
        if (onReceivedUnlockEvents != null)
        {
            onReceivedUnlockEvents();
        }
    }

    private static void SaveData()
    {
        AchievementUnlockedEvent[] unlockedEvents = achievementUnlockedEvents.Values.ToArray();
        string json;
        Reflect.ToJson(out json, unlockedEvents);
        data.Set(json);
    }

    private static void ProcessEvent(AchievementUnlockedEvent unlockedEvent)
    {
        AchievementUnlockedEvent storedEvent;

        if (achievementUnlockedEvents.TryGetValue(unlockedEvent.achievement_id, out storedEvent))
        {
            storedEvent.CopyData(unlockedEvent);
        }
        else
        {
            storedEvent = unlockedEvent;
            // storedEvent now points at the stored object, so the flag update below changes the
            // dictionary entry.
            achievementUnlockedEvents[unlockedEvent.achievement_id] = unlockedEvent;
        }

        // An action completing the unlocked event will set the received flag.
        // But this may also come from an unlocked event for a completed achievement.
        // In that case we need to set the flag of reveived here on the client. 
        // The dirty flag will trigger a send back to the server to set the flag.
        if ((storedEvent.received & 0x0001) == 0)
        {
            storedEvent.received |= 0x0001;
            storedEvent.dirty = true;
        }
    }

    private static void AchievementUnlockedEventsHandler(object json, ref bool interrupt)
    {
        AchievementUnlockedEvent[] unlockedEvents;
        Reflect.FromJson(out unlockedEvents, json);

        Array.ForEach(unlockedEvents, ProcessEvent);

        if (onReceivedUnlockEvents != null)
        {
            onReceivedUnlockEvents();
        }
        AchievementUnlockedEventAgent.SaveData();
    }

    public static void UpdateServer()
    {
        List<AchievementUnlockedEvent> dirtyEvents = new List<AchievementUnlockedEvent>();
        foreach (var unlockedEvents in achievementUnlockedEvents.Values)
        {
            // Events with id 0 are always sent, even when not dirty. Nothing here clears dirty
            // after sending.
            if (unlockedEvents.id == 0 || unlockedEvents.dirty == true)
            {
                dirtyEvents.Add(unlockedEvents);
            }
        }

        if (dirtyEvents.Count == 0)
            return;

        ArrayList events = Reflect.ToObject(dirtyEvents.ToArray()) as ArrayList;
        Hashtable args = new Hashtable();
        args["events"] = events;

        WebRequest webRequest = new WebRequest("playercourt/achievementunlockedevents", args);
        webRequest.Submit(true);
    }

    /// <summary>
    /// Adds a locally made event, marks it received and saves at once.
    /// </summary>
    public static void AddUnlockedEvent(AchievementUnlockedEvent unlockedEvent)
    {
        ProcessEvent(unlockedEvent);
        AchievementUnlockedEventAgent.SaveData();
    }
}
