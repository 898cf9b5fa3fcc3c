/*
 * Holds players received from the server, keyed by id, plus a persisted copy of the local player
 * stored as JSON in the "localPlayer" config string. LocalPlayer first looks in the dictionary
 * under localPlayerId. Otherwise it rebuilds the player from that stored JSON, creating and saving
 * a blank Player when the option holds "Empty". Its setter records the id and persists the player.
 * The "players", "player" and "profile" handlers update the dictionary and re-persist the local
 * player. The coin and team setters mark the local player dirty and save it, and UpdateServer
 * sends it only while it is dirty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class PlayerAgent
{
    private static Dictionary<int, Player> players = new Dictionary<int, Player>();
    private static ELMERIA.Config.StringOption data = null;
    private static int localPlayerId = 0;

    static PlayerAgent() {
        data = ELMERIA.Config.GetString("localPlayer");
        WebAgent.HandleWebResults("players", PlayersHandler);
        WebAgent.HandleWebResults("player", PlayerHandler);
        WebAgent.HandleWebResults("profile", ProfileHandler);
    }

    public static void Initialize() {}

    /// <summary>
    /// Only clears caches held by four other agents; nothing in this class changes.
    /// </summary>
    public static void ClearAchievementsAndChallenges() {
        AchievementProgressTrackerAgent.Clear();
        AchievementUnlockedEventAgent.Clear();

        ChallengeProgressTrackerAgent.Clear();
        SPDivisionPlayerChallengeLevelAgent.Clear();
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id not in the dictionary.
    /// </summary>
    public static Player GetPlayerById(int id) {
        return players[id];
    }

    private static void SaveData(Player localPlayer) {
        string json;
        Reflect.ToJson(out json, localPlayer);
        data.Set(json);
    }

    public static Player LocalPlayer {
        get {
            if (localPlayerId != 0 && players.ContainsKey(localPlayerId)) {
                return players[localPlayerId];
            }

            // A player rebuilt from storage is not put into the dictionary. Each call that misses
            // the dictionary deserializes again and returns a new object, so changes must be saved
            // to survive.
            Player localPlayer = null;
            // The value "Empty" is treated as no saved player, and a fresh Player is serialized
            // and stored in its place.
            if ((string)data == "Empty") {
                localPlayer = new Player();
                string json;
                Reflect.ToJson(out json, localPlayer);
                data.Set(json);
            } else {
                Reflect.FromJson<Player>(out localPlayer, (string)data);
            }

            localPlayerId = localPlayer.id;
            return localPlayer;
        }

        set {
            var localPlayer = value;
            // Only the id and the stored JSON are updated. The dictionary is not touched here, so
            // the handlers store the player in it themselves.
            localPlayerId = localPlayer.id;
            SaveData(localPlayer);
        }
    }

    public static void Clear() {
        // The local player is read before the dictionary is replaced, so it survives the reset and
        // stays reachable by id.
        var local = LocalPlayer;

        players = new Dictionary<int, Player>();
        players[local.id] = local;
    }

    private static void PlayersHandler(object json, ref bool interrupt) {
        Player[] localPlayers;
        Reflect.FromJson<Player[]>(out localPlayers, json);

        foreach (var player in localPlayers) {
            players[player.id] = player;

            // Only the player whose id matches localPlayerId is persisted; the others live only in
            // memory.
            if (player.id == localPlayerId) {
                LocalPlayer = player;
            }
        }
    }

    private static void PlayerHandler(object json, ref bool interrupt) {
        Player player;
        Reflect.FromJson<Player>(out player, json);
        players[player.id] = player;

        if (player.id == localPlayerId) {
            LocalPlayer = player;
        }
    }

    private static void ProfileHandler(object json, ref bool interrupt) {
        Player player;
        Reflect.FromJson(out player, json);
        players[player.id] = player;
        // A "profile" result is always taken as the local player, and its id becomes
        // localPlayerId.
        LocalPlayer = player;
    }

    public static void UpdateServer() {
        Player player = LocalPlayer;

        // Nothing is sent unless a setter marked the player dirty; isDirty is not cleared here.
        if (!player.isDirty)
            return;

        Hashtable cmd = new Hashtable();
        cmd["player"] = Reflect.ToObject(player);

        new WebRequest("profile/updateplayer", cmd).Submit(true);
    }

    public static void AddOrRemoveCoin(int coins) {
        // Zero returns early, so the player is not marked dirty for a no-op.
        if (coins == 0)
            return;

        Player player = LocalPlayer;
        // Negative amounts subtract, and no lower bound is applied to coins.
        player.coins += coins;
        player.isDirty = true;
        SaveData(player);
    }

    public static void DebugSetCoin(int coins) {
        Player player = LocalPlayer;
        player.coins = coins;
        player.isDirty = true;
        SaveData(player);
    }

    public static void SetFavoriteTeam(int team) {
        Player player = LocalPlayer;

        // Choosing the current team again changes nothing and does not mark the player dirty.
        if (player.favorite_team == team)
            return;
        
        player.favorite_team = team;

        // This is set only while it is still 0. Choosing team 5 and then team 7 leaves
        // original_favorite_team at 5.
        if(player.original_favorite_team == 0) {
            player.original_favorite_team = team;
        }

        player.isDirty = true;
        SaveData(player);
    }
}
