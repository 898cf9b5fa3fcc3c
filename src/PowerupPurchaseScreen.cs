/*
 * Purchase confirmation for the static item. It shows the cost, the player's coins and the owned
 * count, and offers the confirm button only when the player can afford the item.
 * PowerupConfirmBuyButton calls Refresh after a purchase, through the instance set in Awake.
 */
#region Using Statements
using UnityEngine;

using ELMERIA;
#endregion

public class PowerupPurchaseScreen : GPBehavior
{
	static PowerupPurchaseScreen instance = null;
	
	public static new string[] view = new string[] { "Powerup Purchase Screen" };
	
	public UISprite ballTexture;
	public UILabel nameLabel;
	public UILabel messageLabel;
	public UILabel quantityLabel;
	public UILabel costLabel;
	public UILabel youHaveLabel;
	public UILabel deniedLabel;
	public UIButton confirmButton;
	public UIButton backButton;
	
	public static Item item = null;
	
	void Awake()
	{
		instance = this;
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
		int cost = item.cost_coins;
		int playerCoins = PlayerAgent.LocalPlayer.coins;
		
		ballTexture.spriteName = "basketball_icon_" + item.code_name;
		nameLabel.text = item.display_name.ToUpper();
		messageLabel.text = string.Format( "Add one {0} power-up?", item.display_name );
		costLabel.text = string.Format( "{0} coin", cost );
		youHaveLabel.text = string.Format( "{0} coin", playerCoins );
		
		int quantity = PlayerItemAgent.GetPlayerItemQuantity( item.id );
		quantityLabel.enabled = quantity > 0;
		if( quantity > 0 ) quantityLabel.text = quantity.ToString();
		
		// Equal counts as affordable: a cost of 50 with 50 coins shows confirm, while 40 coins
		// shows the denied label.
		bool canAfford = cost <= playerCoins;
		NGUITools.SetActive( confirmButton.gameObject, canAfford );
		NGUITools.SetActive( deniedLabel.gameObject, !canAfford );
	}
	
	void Start()
	{
		Refresh();
	}
}
