/*
 * Fills the shooting play table through the base selector, then drops every Coach.Play that uses a
 * filtered prefab as a tracked target or an extra target. Initialize stores the filter set before
 * calling base.Initialize, and PopulateTable reads that set, so the set is null until Initialize
 * has run.
 */
using UnityEngine;
using System.Collections.Generic;

internal class FilteredShootingPlaySelector : ShootingPlaySelector {

  private HashSet<GameObject> filteredPrefabs;

  public void Initialize(params GameObject[] filter) {
    filteredPrefabs = new HashSet<GameObject>(filter);
    base.Initialize();
  }

  protected override void PopulateTable(
      System.Collections.Generic.SortedDictionary<int,
      List<LootTable.CountLootPair>> table) {
    // The base fills a scratch table so its entries can be filtered before they reach the caller's
    // table; keys keep their order, and a key whose plays were all removed still gets an empty
    // list.
    SortedDictionary<int, List<LootTable.CountLootPair>> a =
        new SortedDictionary<int, List<LootTable.CountLootPair>>();

    base.PopulateTable(a);

    // Now copy all of a over into table and filter out the bad entries
    foreach (KeyValuePair<int, List<LootTable.CountLootPair>> pair in a) {
      List<LootTable.CountLootPair> newList =
          new List<LootTable.CountLootPair>();

      foreach (LootTable.CountLootPair bucket in pair.Value) {
        bool include = true;
        // Loot that is not a Coach.Play is always kept.
        Coach.Play play = bucket.loot as Coach.Play;
        if (play != null) {
          // check for bad prefabs
          foreach (TrackedTarget.Spec spec in play.trackedTargets) {
            if (filteredPrefabs.Contains(spec.prefab)) {
              include = false;
              break;
            }
          }
          foreach (GameObject extraTarget in play.extraTargets) {
            if (filteredPrefabs.Contains(extraTarget)) {
              include = false;
              break;
            }
          }
        }
        if (include) {
          newList.Add(bucket);
        }
      }
      table.Add(pair.Key, newList);
    }
  }
}
