/*
 * Shows one prize locker: a door, a prize icon and a quantity badge. Awake shows only the door,
 * and only if one is assigned. Refresh looks up itemId in SpinToWinPrizeInventory. An itemId of 0
 * or a count of 0 hides everything; otherwise the door opens, the icon is set from the item's code
 * name, and the badge appears only for counts above 1.
 */
using UnityEngine;

class SpinToWinLocker : GPBehavior
{
	public UISprite door;
	public UISprite prizeIcon;
	public UILabel quantityLabel;
	public UISprite quantityBackground;

	internal int itemId;

	// Unity lifecycle

	void Awake()
	{
		if (door)
		{
			door.enabled = true;
		}
		prizeIcon.enabled = false;
		quantityLabel.enabled = false;
		quantityBackground.enabled = false;
	}

	// Public

	public void Refresh()
	{
		int quantity;
		// If the item is absent, TryGetValue leaves quantity at 0, which takes the empty branch.
		SpinToWinPrizeInventory.itemToQuantity.TryGetValue(this.itemId, out quantity);
		if (this.itemId == 0 || quantity == 0)
		{
			if (door)
			{
				door.enabled = false;
			}
			quantityBackground.enabled = false;
			quantityLabel.enabled = false;
			prizeIcon.enabled = false;
		}
		else
		{
			if (door)
			{
				door.enabled = false;
			}
			if (quantity > 1)
			{
				quantityBackground.enabled = true;
				quantityLabel.enabled = true;
				quantityLabel.text = quantity.ToString();
			}
			else
			{
				quantityBackground.enabled = false;
				quantityLabel.enabled = false;
			}
			Item item = ItemAgent.GetItemById(this.itemId);
			prizeIcon.enabled = true;
			prizeIcon.spriteName = "basketball_icon_" + item.code_name;
		}
	}
}
