/*
 * Fills the base LootTable's sorted table with, for each key, a list of counts paired with a Coach
 * play or null. Positive keys are level breakpoints whose lists mix assist, defend, guard and
 * blocker plays. Negative keys are special modes with one entry each, using the same keys as
 * PlayParams apart from -105.
 */
using System.Collections.Generic;

class ShootingPlaySelector : LootTable
{
    protected override void PopulateTable(SortedDictionary<int,List<CountLootPair>> table)
    {
        List<CountLootPair> elements = null;

        // Counts sum to 12, of which the null entry holds 4.
        elements = new List<CountLootPair>();
        table.Add(5, elements);
        elements.Add(new CountLootPair(4, null));
        elements.Add(new CountLootPair(2, Coach.assistPassPlay));
        elements.Add(new CountLootPair(4, Coach.assistZonePlay));
        elements.Add(new CountLootPair(2, Coach.defendPassPlay));

        // Counts again sum to 12, with guard and blocker plays added and the assist and defend
        // counts lowered.
        elements = new List<CountLootPair>();
        table.Add(10, elements);
        elements.Add(new CountLootPair(4, null));
        elements.Add(new CountLootPair(1, Coach.assistPassPlay));
        elements.Add(new CountLootPair(2, Coach.assistZonePlay));
        elements.Add(new CountLootPair(1, Coach.defendPassPlay));
        elements.Add(new CountLootPair(1, Coach.defendZonePlay));
        elements.Add(new CountLootPair(1, Coach.guardPassPlay));
        elements.Add(new CountLootPair(1, Coach.guardZonePlay));
        elements.Add(new CountLootPair(1, Coach.blockerPlay));

        // Counts sum to 27. Hook plays first appear here, and the null entry's 4 is a smaller
        // share than before.
        elements = new List<CountLootPair>();
        table.Add(15, elements);
        elements.Add(new CountLootPair(4, null));
        elements.Add(new CountLootPair(2, Coach.assistPassPlay));
        elements.Add(new CountLootPair(2, Coach.assistHookPlay));
        elements.Add(new CountLootPair(3, Coach.assistZonePlay));
        elements.Add(new CountLootPair(2, Coach.defendPassPlay));
        elements.Add(new CountLootPair(2, Coach.defendHookPlay));
        elements.Add(new CountLootPair(3, Coach.defendZonePlay));
        elements.Add(new CountLootPair(2, Coach.guardPassPlay));
        elements.Add(new CountLootPair(2, Coach.guardHookPlay));
        elements.Add(new CountLootPair(2, Coach.guardZonePlay));
        elements.Add(new CountLootPair(3, Coach.blockerPlay));

        // Freeze ball
        elements = new List<CountLootPair>();
        // Null is the only entry for the freeze-ball key.
        table.Add(-100, elements);
        elements.Add(new CountLootPair(1, null));

        // Zonal assists only
        elements = new List<CountLootPair>();
        table.Add(-101, elements);
        elements.Add(new CountLootPair(1, Coach.assistZonePlay));

        // Zonal defense only
        elements = new List<CountLootPair>();
        table.Add(-102, elements);
        elements.Add(new CountLootPair(1, Coach.defendZonePlay));

        // Keys -106, -103 and -104 hold the same single assist zone play as -101.
        elements = new List<CountLootPair>();
        table.Add(-106, elements);
        elements.Add(new CountLootPair(1, Coach.assistZonePlay));

        elements = new List<CountLootPair>();
        table.Add(-103, elements);
        elements.Add(new CountLootPair(1, Coach.assistZonePlay));

        elements = new List<CountLootPair>();
        table.Add(-104, elements);
        elements.Add(new CountLootPair(1, Coach.assistZonePlay));
    }
}
