/*
 * One power-up tile. Initialize shows its icon and owned count. Clicking saves it as the selected
 * power-up, refreshes SetPowerupButton and pushes the details screen for it.
 */
#region Using Statements
using UnityEngine;

using ELMERIA;
#endregion

class PowerupOverviewItem : GPBehavior
{
	Item item;
	public UISprite ballTexture;
	public UILabel quantityLabel;
	
	Config.IntOption selectedPowerUpItemId;
	
	void Awake()
	{
		// For easier use
		selectedPowerUpItemId = Config.GetInt( "selectedPowerUpItemId" );
	}
	
	public void Initialize( Item item )
	{
		// Name is the priority then the code name, e.g. 2 and "fire" give "2fire".
		gameObject.name = item.priority.ToString() + item.code_name;
		
		this.item = item;
		ballTexture.spriteName = "basketball_icon_" + item.code_name;
		
		int quantity = PlayerItemAgent.GetPlayerItemQuantity( item.id );
		if( quantity > 0 )
		{
			quantityLabel.enabled = true;
			// The count gets a star prefix, e.g. "*3".
			quantityLabel.text = "*"+quantity.ToString();
		}
		else quantityLabel.enabled = false;
	}
	
	void OnClick()
	{
		selectedPowerUpItemId.Value = item.id;
		SetPowerupButton.Refresh();

		PowerupDetailsScreen.item = item;
		ViewManager.Push( PowerupDetailsScreen.view, false, null, "Powerup Flow Start" );
	}
}
