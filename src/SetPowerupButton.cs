/*
 * Shows the selected power-up's icon while the player owns any of it, and an empty icon otherwise.
 * A click opens or closes the power-up flow.
 */
using UnityEngine;

using ELMERIA;

class SetPowerupButton : GPBehavior
{
	static SetPowerupButton instance = null;
	
	public UISprite powerupIcon;
	public UISprite emptyIcon;
	
	Config.IntOption selectedPowerUpItemId;
	
	void Awake()
	{
		instance = this;
		
		// For easier use
		selectedPowerUpItemId = Config.GetInt( "selectedPowerUpItemId" );
		
		// Refreshes in Awake so the icon is correct from the start; PowerupOverviewItem and
		// PowerupConfirmBuyButton call Refresh after changing the selection or stock.
		InstanceRefresh();
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	public static void Refresh()
	{
		instance.InstanceRefresh();
	}
	
	void InstanceRefresh()
	{
		bool powerupIsAvailable = false;
		// 0 means no selection; a selected item with none left also shows the empty icon.
		if( selectedPowerUpItemId != 0 )
		{
			Item selected = ItemAgent.GetItemById( selectedPowerUpItemId );
		
			int quantity = PlayerItemAgent.GetPlayerItemQuantity( selected.id );

			if( quantity > 0 )
			{
				powerupIcon.spriteName = "basketball_icon_" + selected.code_name;
				powerupIsAvailable = true;
			}
		}
		
		powerupIcon.enabled = powerupIsAvailable;
		emptyIcon.enabled = !powerupIsAvailable;
	}
	
	void OnClick()
	{
		// While the flow is open, a click pops back by its tag and resumes ScreenFlow in the
		// callback. Otherwise it pauses ScreenFlow, pushes the overview and tags the flow, so the
		// next click closes it.
		if( ViewManager.AnyHasTag( "Powerup Flow" ) ) ViewManager.Pop( "Powerup Flow", true, ()=>ScreenFlow.Resume() );
		else
		{
			ScreenFlow.Pause();
			ViewManager.Push( new string[] { "Powerup Overview Screen" },
							  additiveToTag: "Powerup Flow Start",
								  additive: false );
			ViewManager.Tag( "Powerup Flow" );
		}
	}
}
