/*
 * Fills a loot table with one weighted entry per division challenge loot record, placing every
 * entry under key 0 so all challenges are drawn from a single pool.
 */
using System.Collections.Generic;

class ChallengeSelector : LootTable
{
    protected override void PopulateTable(SortedDictionary<int, List<LootTable.CountLootPair>> table)
    {
        List<LootTable.CountLootPair> pairsForIndex0 = new List<LootTable.CountLootPair>();

        foreach (SPDivisionChallengeLoot loot in SPDivisionChallengeLootAgent.SPDivisionChallengeLoots.Values)
        {
            pairsForIndex0.Add(new LootTable.CountLootPair(loot.weight, ChallengeAgent.GetChallengeById(loot.challenge)));
        }

        table.Add(0, pairsForIndex0);
    }
}
