#region Using Statements
using UnityEngine;
#endregion

public class PowerupBuyButton : GPBehavior
{
	void OnClick()
	{
		PowerupPurchaseScreen.item = PowerupDetailsScreen.item;
		ViewManager.Push( PowerupPurchaseScreen.view, reset:false, onDone:null, toModalState:"Powerup Flow Start" );
	}
}
