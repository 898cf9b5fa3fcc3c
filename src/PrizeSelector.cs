/*
 * Fills a loot table from all spin-to-win prizes, putting each prize in a list keyed by its level
 * and weighting it by its own weight.
 */
using System.Collections.Generic;
using UnityEngine;

class PrizeSelector
	: LootTable
{
	protected override void PopulateTable(SortedDictionary<int, List<CountLootPair>> table)
	{
		List<CountLootPair> pairList = null;
		int prizeLevel = int.MaxValue;

		foreach (SpinToWinPrize prize in SpinToWinPrizeAgent.SpinToWinPrizes.Values)
		{
			if (prize.level != prizeLevel)
			{
				// One list is created per level and reused afterwards, so all prizes of the same
				// level end up in one bucket.
				if (!table.TryGetValue(prize.level, out pairList))
				{
					pairList = new List<CountLootPair>();
					table[prize.level] = pairList;
				}
			}

			pairList.Add(new CountLootPair(prize.weight, prize));
		}
	}
}
