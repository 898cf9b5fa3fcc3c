/*
 * Caches the leaderboard id list. RequestLeaders clears leaderIds and submits a request. When a
 * "leaderBoard" result arrives, the handler fills leaderIds from its "leaderIds" entry and raises
 * onLeaderboardsListChanged.
 */
using System;
using System.Collections;

public static class LeaderboardsAgent
{
    public static int[] leaderIds;
    public static Action onLeaderboardsListChanged;

    static LeaderboardsAgent() {
        WebAgent.HandleWebResults("leaderBoard", LeaderboardsHandler);
    }

    public static void Initialize() {}

    private static void LeaderboardsHandler(object leaderboardJson, ref bool interrupt) {
        var obj = leaderboardJson as Hashtable;

        Reflect.FromJson(out leaderIds, obj["leaderIds"]);

        if (onLeaderboardsListChanged != null) {
            onLeaderboardsListChanged();
        }
    }

    public static void RequestLeaders(Hashtable postData) {
        // leaderIds stays null from here until the handler runs.
        leaderIds = null;

        new WebRequest("playercourt/leaderboard", postData).Submit(false);
    }
}
