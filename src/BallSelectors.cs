/*
 * Two loot tables keyed by level, filled from ball-selector loot rows of power-up or power-down
 * type. Each row adds its weight and matching ball spec to the list for its level, creating that
 * list on first use. BallRack picks from them with ShootingGame.Level.
 */
using System.Collections.Generic;

internal class PowerupBallSelector : LootTable
{
	protected override void PopulateTable(SortedDictionary<int, List<CountLootPair>> table)
	{
		var level = int.MaxValue;
		List<CountLootPair> list = null;

		// A null lookup result is treated as no rows.
		foreach (BallSelectorLoot ballSelectorLoot in BallSelectorLootAgent.FindBallSelectorLootByType(Item.Type.PowerUpBall) ?? new List<BallSelectorLoot>())
		{
			if (ballSelectorLoot.level != level)
			{
				if (!table.TryGetValue(ballSelectorLoot.level, out list))
				{
					list = new List<CountLootPair>();
					table[ballSelectorLoot.level] = list;
				}
			}

			// BallTypes.ballSpecs must already hold the row's item id, or the lookup throws.
			list.Add(new CountLootPair(ballSelectorLoot.weight, BallTypes.ballSpecs[ballSelectorLoot.item]));
		}
	}
}

internal class PowerdownBallSelector : LootTable
{
	protected override void PopulateTable(SortedDictionary<int, List<CountLootPair>> table)
	{
		var level = int.MaxValue;
		List<CountLootPair> list = null;

		foreach (BallSelectorLoot ballSelectorLoot in BallSelectorLootAgent.FindBallSelectorLootByType(Item.Type.PowerDownBall) ?? new List<BallSelectorLoot>())
		{
			if (ballSelectorLoot.level != level)
			{
				if (!table.TryGetValue(ballSelectorLoot.level, out list))
				{
					list = new List<CountLootPair>();
					table[ballSelectorLoot.level] = list;
				}
			}
			
			// Same as the power-up table, drawing only power-down rows.
			list.Add(new CountLootPair(ballSelectorLoot.weight, BallTypes.ballSpecs[ballSelectorLoot.item]));
		}
	}
}
