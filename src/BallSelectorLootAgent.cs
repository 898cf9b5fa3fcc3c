/*
 * Stores ball selector loot from the "ballSelectorLoot" web results in two maps that one pass of
 * the handler fills: by id, and grouped into lists keyed by the type of each loot's Item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class BallSelectorLootAgent
{
    private static Dictionary<int, BallSelectorLoot> ballSelectorLoots = new Dictionary<int, BallSelectorLoot>();

    static BallSelectorLootAgent()
    {
        WebAgent.HandleWebResults("ballSelectorLoot", ballSelectorLootHandler, false);
    }

    /// <summary>
    /// A type with no loot has no entry, so lookups for it return null, not an empty list.
    /// </summary>
    private static Dictionary<Item.Type, List<BallSelectorLoot>> ballSelectorLootsByType = new Dictionary<Item.Type, List<BallSelectorLoot>>();

    public static void Initialize()
    {

    }

    /// <summary>
    /// Finds a BallSelectorLoot.
    /// </summary>
    /// <returns>The BallSelectorLoot.</returns>
    /// <param name="id">Identifier.</param>
    public static BallSelectorLoot GetBallSelectorLootById(int id)
    {
        return ballSelectorLoots[id];
    }

    /// <summary>
    /// Get a list of BallSelectorLoot of a given type.
    /// </summary>
    /// <returns>The BallSelectorLoot List.</returns>
    /// <param name="type">The type of item.</param>
    public static List<BallSelectorLoot> FindBallSelectorLootByType(Item.Type type)
    {
        // Returns the stored list itself, so callers see later additions, and anything they change
        // alters the index.
        if (ballSelectorLootsByType.ContainsKey(type))
            return ballSelectorLootsByType[type];
        else
            return null;
    }



    private static void ballSelectorLootHandler(object ballSelectorLootJson, ref bool interrupt)
    {
        BallSelectorLoot[] ballSelectorLootArray;
        Reflect.FromJson(out ballSelectorLootArray, ballSelectorLootJson);


        for (int i = 0; i < ballSelectorLootArray.Length; ++i)
        {
            ballSelectorLoots[ballSelectorLootArray[i].id] = ballSelectorLootArray[i];

            /// Add it to the by type dictionary
            List<BallSelectorLoot> typeList = FindBallSelectorLootByType(ballSelectorLootArray[i].Item.type);
            // For the first loot of a type, this creates the list and registers it so that the
            // next loot of that type finds it through the lookup above.
            if (typeList == null)
            {
                typeList = new List<BallSelectorLoot>();
                ballSelectorLootsByType.Add(ballSelectorLootArray[i].Item.type, typeList);
            }
        
            typeList.Add(ballSelectorLootArray[i]);
        }
    }
}
