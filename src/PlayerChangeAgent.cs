/*
 * Applies item changes sent by the server, once per change id held in the cache, and reports
 * applied changes back. ProcessChange passes the quantity of each new, unapplied change to
 * PlayerItemAgent.AddItem, marks it applied and keeps it. A later copy of the same id that arrives
 * already applied drops it from the cache. Held changes are saved as a JSON array in the
 * "localPlayerChange" config string. The static constructor reloads and resends them, and
 * UpdateServer posts the applied ones for confirmation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class PlayerChangeAgent
{
    private static Dictionary<int, PlayerChange> playerChanges = new Dictionary<int, PlayerChange>();
    private static ELMERIA.Config.StringOption data = null;

    static PlayerChangeAgent() {
        data = ELMERIA.Config.GetString("localPlayerChange");
        WebAgent.HandleWebResults("playerChanges", PlayerChangeHandler);
        // Both result keys go through the same handler, so their entries are processed identically
        // by ProcessChange.
        WebAgent.HandleWebResults("playerChangesConfirmed", PlayerChangeHandler);
        LoadData();
    }

    public static void Initialize() {}

    private static void LoadData() {
        if ((string)data != "Empty") {
            PlayerChange[] _playerChanges;
            Reflect.FromJson<PlayerChange[]>(out _playerChanges, (string)data);
            Array.ForEach(_playerChanges, ProcessChange);
            // Changes restored from storage are sent for confirmation as soon as they are loaded.
            UpdateServer();
        }
    }

    private static void SaveData() {
        if (playerChanges.Count == 0) {
            // An empty cache is stored as "Empty", the value LoadData treats as nothing saved.
            data.Set("Empty");
        } else {
            var _playerChanges = playerChanges.Values.ToArray();
            string json;
            Reflect.ToJson(out json, _playerChanges);
            data.Set(json);
        }
    }

    public static void ProcessChange(PlayerChange remoteChange) {
        // Trace: id 7 arriving unapplied adds its item, is marked applied and is stored. Id 7
        // arriving again with applied set removes it. Id 7 arriving again unapplied while held is
        // ignored, so the item is never added twice.
        if (playerChanges.ContainsKey(remoteChange.id)) {
            if (remoteChange.applied) {
                playerChanges.Remove(remoteChange.id);
            }
        } else {
            if (!remoteChange.applied) {
                PlayerItemAgent.AddItem(remoteChange.item, remoteChange.quantity);
                remoteChange.applied = true;
            }
            // Unknown changes that arrive already applied are stored too, without touching the
            // items.
            playerChanges[remoteChange.id] = remoteChange;
        }
    }

    private static void PlayerChangeHandler(object json, ref bool interrupt) {
        PlayerChange[] _playerChanges;
        Reflect.FromJson<PlayerChange[]>(out _playerChanges, json);
        Array.ForEach(_playerChanges, ProcessChange);
        SaveData();
    }

    /// <summary>
    /// Posts the applied changes. The server's answer comes back through "playerChangesConfirmed",
    /// whose applied entries remove the held ones.
    /// </summary>
    public static void UpdateServer() {
        List<PlayerChange> list = new List<PlayerChange>();
        foreach(var playerChange in playerChanges.Values) {
            if(playerChange.applied) {
                list.Add(playerChange);
            }
        }

        if (list.Count == 0)
            return;

        ArrayList cmd = Reflect.ToObject(list.ToArray()) as ArrayList;
        Hashtable post = new Hashtable();
        post["playerChanges"] = cmd;

        new WebRequest("profile/confirmplayerchanges", post).Submit(true);
    }
}
