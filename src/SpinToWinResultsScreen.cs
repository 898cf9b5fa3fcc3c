/*
 * Lists each won prize as a locker in a centred grid. IsValid lets the screen appear only on the
 * first cycle, with spin tokens won and at least one prize in the inventory.
 */
using UnityEngine;
using System.Collections.Generic;

class SpinToWinResultsScreen : GPBehavior
{
	public UICenteredGrid grid;
	public GameObject itemPrefab;

	public static string[] screen	= new string[] { "Spin To Win Results Screen" };

	public static bool IsValid(ref bool wait)
	{
		return ScreenFlow.isFirstCycle
			&& Scorekeeper.score.spinTokensWon > 0
			&& SpinToWinPrizeInventory.itemToQuantity.Count > 0
			;
	}

	void Start()
	{
		// Integer division gives 3 per line for up to 7 distinct items (7/2 = 3) and 4 per line
		// from 8 items (8/2 = 4).
		if (SpinToWinPrizeInventory.itemToQuantity.Count / 2 < 4)
		{
			this.grid.maxPerLine = 3;
		}
		else
		{
			this.grid.maxPerLine = 4;
		}

		GameObject gridObject = this.grid.gameObject;

		foreach (KeyValuePair<int, int> kvp in SpinToWinPrizeInventory.itemToQuantity)
		{
			GameObject obj = NGUITools.AddChild(gridObject, itemPrefab);
			SpinToWinLocker locker = obj.GetComponent<SpinToWinLocker>();
			locker.itemId = kvp.Key;
			locker.Refresh();
		}

		this.grid.Reposition();
	}
}
