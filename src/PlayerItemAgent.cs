/*
 * Keeps the player's inventory keyed by a per-entry guid, mirrored to the "playerItems" config
 * string as a JSON array. AddItem and SetQuantity set isDirty and save immediately, and
 * UpdateServer posts the dirty items. When the server sends items, ProcessPlayerItem overwrites
 * clean local items and clears isDirty on a dirty one once CompareData reports a match. It adds
 * unknown guids as they are. Items flagged isDeleted are then dropped and the inventory is saved.
 * Lookups by item id are linear scans.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class PlayerItemAgent
{
    private static Dictionary<string, PlayerItem> playerItems = new Dictionary<string, PlayerItem>();
    private static ELMERIA.Config.StringOption data = null;

    static PlayerItemAgent() {
        data = ELMERIA.Config.GetString("playerItems");

        WebAgent.HandleWebResults("playerItems", PlayerItemsHandler);
        // At this point the dictionary is empty, so each stored item is added as saved, keeping
        // its isDirty flag.
        LoadData();
    }

    public static Dictionary<string, PlayerItem> PlayerItems { get { return playerItems; } }

    public static void Initialize() {}

    public static void Clear() {
        // Only memory is cleared; the stored string keeps its contents until the next SaveData.
        playerItems.Clear();
    }

    private static void LoadData() {
        if ((string)data != "Empty") {
            PlayerItem[] _playerItems;
            Reflect.FromJson(out _playerItems, (string)data);
            Array.ForEach(_playerItems, ProcessPlayerItem);
        }
    }

    private static void SaveData() {
        var _playerItems = playerItems.Values.ToArray();
        string json;
        Reflect.ToJson(out json, _playerItems);
        data.Set(json);
    }

    private static void ProcessPlayerItem(PlayerItem remoteItem) {
        PlayerItem localItem;

        // A known guid with a clean local item takes the server data. A dirty local item keeps its
        // values and loses isDirty only when CompareData matches. An unknown guid stores the
        // received object itself.
        if (playerItems.TryGetValue(remoteItem.guid, out localItem)) {
            if (!localItem.isDirty) {
                localItem.CopyData(remoteItem);
            } else if (localItem.CompareData(remoteItem)) {
                localItem.isDirty = false;
            }
        } else {
            playerItems[remoteItem.guid] = remoteItem;
        }
    }

    private static void PlayerItemsHandler(object json, ref bool interrupt) {
        PlayerItem[] _playerItems;
        Reflect.FromJson(out _playerItems, json);
        Array.ForEach(_playerItems, ProcessPlayerItem);

        // Deletions run after merging and remove the entry whether or not the local copy was
        // dirty.
        foreach (var remoteItem in _playerItems) {
            if (remoteItem.isDeleted) {
                playerItems.Remove(remoteItem.guid);
            }
        }

        SaveData();
    }

    /// <summary>
    /// Returns the first entry whose item field matches, in dictionary enumeration order, or null
    /// when none does.
    /// </summary>
    public static PlayerItem FindPlayerItemById(int id) {
        foreach (PlayerItem playerItem in playerItems.Values) {
            if (playerItem.item == id) {
                return playerItem;
            }
        }

        return null;
    }

    public static void UpdateServer() {
        List<PlayerItem> list = new List<PlayerItem>();
        foreach (PlayerItem playerItem in playerItems.Values) {
            // A dirty entry with id 0 that is also marked deleted is left out of the update.
            if (playerItem.isDirty && !(playerItem.id == 0 && playerItem.isDeleted)) {
                list.Add(playerItem);
            }
        }
        
        if (list.Count == 0)
            return;

        ArrayList cmd = Reflect.ToObject(list.ToArray()) as ArrayList;
        Hashtable post = new Hashtable();
        post["playerItems"] = cmd;

        // Submit receives true only when a court is selected and its IsMPCourt is false.
        new WebRequest("profile/updateplayeritems", post).Submit(Broker.SelectedCourt != null && !Broker.SelectedCourt.IsMPCourt);
    }

    public static PlayerItem AddItem(int item, int quantity) {
        PlayerItem localItem = FindPlayerItemById(item);

        if (localItem != null) {
            // The total is clamped at zero, e.g. 3 plus -5 becomes 0.
            localItem.quantity += quantity;
            if(localItem.quantity < 0)
                localItem.quantity = 0;

            localItem.isDirty = true;
        } else {
            // A new entry gets a fresh guid and is stored by ProcessPlayerItem because that guid
            // is unknown. This path applies no clamp, so a negative quantity is stored as given.
            localItem = new PlayerItem();
            localItem.guid = Guid.NewGuidString();
            localItem.item = item;
            localItem.quantity = quantity;
            localItem.isDirty = true;
            ProcessPlayerItem(localItem);
        }

        SaveData();
        return localItem;
    }

    /// <summary>
    /// Works like AddItem but replaces the quantity instead of adding to it, with the same clamp
    /// only for existing entries.
    /// </summary>
    public static PlayerItem SetQuantity(int item, int quantity) {
        PlayerItem localItem = FindPlayerItemById(item);

        if (localItem != null) {
            localItem.quantity = quantity;
            if (localItem.quantity < 0)
                localItem.quantity = 0;

            localItem.isDirty = true;
        } else {
            localItem = new PlayerItem();
            localItem.guid = Guid.NewGuidString();
            localItem.item = item;
            localItem.quantity = quantity;
            localItem.isDirty = true;
            ProcessPlayerItem(localItem);
        }

        SaveData();
        return localItem;
    }

    public static int GetPlayerItemQuantity(int item) {
        var quantity = FindPlayerItemById(item);
        // Returns 0 when the player holds no entry for the item.
        return quantity == null ? 0 : quantity.quantity;
    }
}
