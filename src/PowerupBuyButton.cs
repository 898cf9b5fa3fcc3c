/*
 * Passes the details screen's item to the purchase screen and pushes that screen, additive to the
 * "Powerup Flow Start" tag.
 */
#region Using Statements
using UnityEngine;
#endregion

public class PowerupBuyButton : GPBehavior
{
	void OnClick()
	{
		PowerupPurchaseScreen.item = PowerupDetailsScreen.item;
		ViewManager.Push( PowerupPurchaseScreen.view, additive:false, onPushed:null, additiveToTag:"Powerup Flow Start" );
	}
}
