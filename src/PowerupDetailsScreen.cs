/*
 * Shows the icon, name, description and owned quantity of the static item, which must be set
 * before the screen starts, as PowerupOverviewItem does. Refresh goes through the instance set in
 * Awake and cleared on destroy, so it works only while the screen exists.
 */
#region Using Statements
using UnityEngine;
#endregion

public class PowerupDetailsScreen : GPBehavior
{
	static PowerupDetailsScreen instance = null;
	
	public static new string[] view = new string[] { "Powerup Details Screen" };
	
	public UISprite ballTexture;
	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public UILabel quantityLabel;
	public UIButton buyButton;
	
	public static Item item = null;
	
	public static void Refresh()
	{
		instance.InstanceRefresh();
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void InstanceRefresh()
	{
		ballTexture.spriteName = "basketball_icon_" + item.code_name;
		nameLabel.text = item.display_name.ToUpper();
		descriptionLabel.text = item.description.ToUpper();
		
		int quantity = PlayerItemAgent.GetPlayerItemQuantity( item.id );
		// A quantity of zero hides the count instead of showing 0.
		quantityLabel.enabled = quantity > 0;
		if( quantity > 0 ) quantityLabel.text = quantity.ToString();
	}
	
	void Start()
	{
		Refresh();
	}
}
