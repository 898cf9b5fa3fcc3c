/*
 * Makes a weighted random pick from loot tiers keyed by level. Subclasses fill the tiers in
 * PopulateTable, and Initialize must run once to total each tier's counts. Select then takes the
 * lowest tier at or above the level, or the highest tier if there is none, and draws a loot with
 * chance proportional to its count.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public abstract class LootTable {
	protected abstract void PopulateTable(SortedDictionary<int, List<CountLootPair>> table);
	
	protected class CountLootPair {
		public int count;
		public object loot;
		
		public CountLootPair(int count, object loot) {
			this.count = count;
			this.loot = loot;
		}
	}
	
	
	SortedDictionary<int, List<CountLootPair>> table = new SortedDictionary<int, List<CountLootPair>>();

	Dictionary<int, int> sum = new Dictionary<int, int>();
	
	
	protected LootTable() {}

	
	public void Initialize() {
		PopulateTable(table);

		foreach (var pair in table) {
			var value = 0;
			foreach (var countLootPair in pair.Value) {
				value += countLootPair.count;
			}
			
			sum[pair.Key] = value;
		}
	}
	
	public object Select(int level) {
		var found = false;
		var foundPair = new KeyValuePair<int, List<CountLootPair>>();
		var highestPair = new KeyValuePair<int, List<CountLootPair>>();
		
		foreach (var pair in table) {
			highestPair = pair;
			if (pair.Key >= level) {
				foundPair = pair;
				found = true;
				break;
			}
		}
		
		if (!found) {
			foundPair = highestPair;
		}
		
		var total = sum[foundPair.Key];
		// Example: counts 3 and 1 give a total of 4, so rolls 1 to 3 return the first loot and 4
		// returns the second.
		var value = UnityEngine.Random.Range(1, total + 1);
		var tempSum = 0;
		foreach (var countLootPair in foundPair.Value) {
			tempSum += countLootPair.count;
			if (tempSum >= value) {
				return countLootPair.loot;
			}
		}
		
		return null;
	}
}
