using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Items are keyed by id. The by-type index is rebuilt whole after every change, so it never goes
/// stale.
/// </summary>
public static class ItemAgent
{

    static Dictionary<int, Item> items;
    static Dictionary<Item.Type, List<Item>> itemsByType;

    static ItemAgent()
    {
        items = new Dictionary<int, Item>();
        itemsByType = new Dictionary<Item.Type, List<Item>>();
        WebAgent.HandleWebResults("items", ItemsHandler, false);
    }

    public static void Initialize()
    {
    }

    /// <summary>
    /// Finds an item by id.
    /// </summary>
    /// <returns>Item.</returns>
    /// <param name="id">Identifier.</param>
    public static Item GetItemById(int id)
    {
        return items[id];
    }

    /// <summary>
    /// Finds an item by display_name.
    /// </summary>
    /// <returns>Item or null if not found.</returns>
    /// <param name="display_name">Item display name.</param>
    public static Item FindItemByName(string display_name)
    {
        foreach (Item item in items.Values)
        {
            // Linear scan, so the first match wins if two items share a name.
            if (item.display_name == display_name)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Finds an item by code_name.
    /// </summary>
    /// <returns>Item or null if not found.</returns>
    /// <param name="code_name">Item code name.</param>
    public static Item FindItemByCodeName(string code_name)
    {
        foreach (Item item in items.Values)
        {
            if (item.code_name == code_name)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Get a list of items of a given type.
    /// </summary>
    /// <returns>Item List.</returns>
    /// <param name="type">The type of item.</param>
    public static List<Item> FindItemsByType(Item.Type type)
    {
        // Returns the stored list, or null when the type has no items.
        if (itemsByType.ContainsKey(type))
            return itemsByType[type];
        else
            return null;
    }

    private static void RebuildItemsByType()
    {
        // A full rebuild avoids duplicates when an item is received again or changes type.
        itemsByType.Clear();

        foreach (Item item in items.Values)
        {
            /// Add it to the by type dictionary
            List<Item> typeList = FindItemsByType(item.type);
            if (typeList == null)
            {
                typeList = new List<Item>();
                itemsByType.Add(item.type, typeList);
            }

            typeList.Add(item);
        }
    }

    private static void ItemsHandler(object itemsJson, ref bool interrupt)
    {
        ArrayList itemsArrayList = (ArrayList)itemsJson;

        foreach (Hashtable itemsItem in itemsArrayList)
        {
            Item item = null;
            Reflect.FromJson(out item, itemsItem);
            // parameters is copied from the raw hashtable after FromJson.
            item.parameters = (Hashtable)itemsItem["parameters"];
            items[item.id] = item;
        }

        /// To refresh by-type
        RebuildItemsByType();
    }

    public static void RemoveItem(int item_id)
    {
        // Removing an unknown id does nothing, but the by-type index is still rebuilt.
        items.Remove(item_id);

        /// To refresh by-type
        RebuildItemsByType();
    }
}
