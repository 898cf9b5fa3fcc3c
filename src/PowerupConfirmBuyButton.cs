#region Using Statements
using UnityEngine;

using ELMERIA;
#endregion

public class PowerupConfirmBuyButton : GPBehavior
{
	Config.IntOption selectedPowerUpItemId;
	
	void Awake()
	{
		// For easier access in Controller
		selectedPowerUpItemId = Config.GetInt( "selectedPowerUpItemId" );
	}
	
	/// <summary>
	/// Adds one item, deducts its cost and syncs. It then refreshes the purchase screen and selects
	/// the bought item for the set button.
	/// </summary>
	void OnClick()
	{
		PlayerItemAgent.AddItem( PowerupPurchaseScreen.item.id, 1 );
		// Take the coins out of the players balance.
		PlayerAgent.AddOrRemoveCoin( -(PowerupPurchaseScreen.item.cost_coins) );
		// Send the new item and the adjusted coin amount (the coin item) to the server.
		PlayerItemAgent.UpdateServer();
	
		PowerupPurchaseScreen.Refresh();
		selectedPowerUpItemId.Value = PowerupPurchaseScreen.item.id;
		
		SetPowerupButton.Refresh();
	}
}
