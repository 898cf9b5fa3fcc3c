/*
 * Fills the grid with one tile per PowerUpBall item, choosing the column count from the item
 * count.
 */
#region Using Statements
using UnityEngine;

using System.Collections.Generic;
#endregion

public class PowerupOverviewScreen : GPBehavior
{
	public UICenteredGrid grid;
	public GameObject powerupItemPrefab;
	
	void Start()
	{
		// Up to 7 items use 3 per line and 8 or more use 4, because integer division makes 7/2
		// equal 3 and 8/2 equal 4.
		List<Item> items = ItemAgent.FindItemsByType( Item.Type.PowerUpBall );
		
		// Dynamically adjust the grid
		if( items.Count/2 < 4 ) grid.maxPerLine = 3;
		else grid.maxPerLine = 4;
		
		GameObject table = grid.gameObject;
		for( int i = 0; i < items.Count; ++i )
		{
			GameObject go = NGUITools.AddChild( table, powerupItemPrefab );
			PowerupOverviewItem item = go.GetComponent<PowerupOverviewItem>();
			item.Initialize( items[i] );
		}
		
		grid.Reposition();
	}
}
