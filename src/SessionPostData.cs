/*
 * While alive, subscribes to SessionAgent's post-data hook and adds the data dictionary version
 * plus four flags, one each for progress trackers, division level, achievement unlock events and
 * achievement trackers.
 */
using UnityEngine;
using System.Collections;

class SessionPostData : GPBehavior
{
    void Awake()
    {
        SessionAgent.addSessionPostData += AddSessionPostData;
    }

    void OnDestroy()
    {
        SessionAgent.addSessionPostData -= AddSessionPostData;
    }

    /// <summary>
    /// Assigning through the indexer replaces any value already stored under these keys.
    /// </summary>
    void AddSessionPostData(ref Hashtable postData)
    {
		postData["dictionaryVersion"] = RemoteResourcesAgent.defaultDataVersion;
		postData["sendProgressTrackers"] = ChallengeProgressTrackerAgent.SendProgressTrackersFromServer();
		postData["sendDivisionLevel"] = SPDivisionPlayerChallengeLevelAgent.SendSPDivisionPlayerChallengeLevelFromServer();
        postData["sendAchievementUnlockEvents"] = AchievementUnlockedEventAgent.SendUnlockedEventsFromServer();
		postData["sendAchievementProgressTrackers"] = AchievementProgressTrackerAgent.SendProgressTrackersFromServer();
	}
}
