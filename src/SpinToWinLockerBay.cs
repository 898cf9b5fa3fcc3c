using UnityEngine;

/// <summary>
/// Row of lockers; once all are used, new items shuffle in at the back.
/// </summary>
class SpinToWinLockerBay : GPBehavior
{
	public UISprite	prizeMover;
	public SpinToWinLocker[] lockers;
	public UIPanel lockerPanel;

	internal bool busy;

	private int lockersUsed		= 0;

	private int newLockerItemId;
	private int newLockerQuantity;

	private SpinToWinPrize prize;
	private int prizeLocker = -1;

	// Unity lifecycle

	void Awake()
	{
		// Layer 1 lets the shuffle play alongside the prize animations on layer 0.
		animation["shuffleLocker"].layer = 1;
	}

	// Private

	private int PrepareLocker(int itemId)
	{
		int quantity;
		SpinToWinPrizeInventory.itemToQuantity.TryGetValue(itemId, out quantity);

		// Find a locker containing this Item or a locker to move the contents of the locker bay up
		int i = -1;
		for (int l = 0; l < lockers.Length; ++l)
		{
			if (lockers[l].itemId == itemId)
			{
				i = l;
				break;
			}
		}

		// Ddn't find a locker with the same Item
		if (i == -1)
		{
			// Hands out lockers in order; past the end, the last locker is reused after the
			// shuffle.
			i = lockersUsed++;

			if (i >= lockers.Length)
			{
				// Shuffle the lockers
				this.newLockerItemId = itemId;
				// Quantity before this prize is added, so 0 means the item is new.
				this.newLockerQuantity = quantity;
				i = lockers.Length - 1;
				this.animation.Play("shuffleLocker");
			}
			else
			{
				// Found a locker compatible
				SpinToWinLocker locker = this.lockers[i];
				locker.itemId = itemId;
				locker.animation.Play("openLocker");
			}
		}

		return i;
	}

	// Public

	public void AddPrize(SpinToWinPrize prize)
	{
		this.busy = true;

		// Prepare for animation
		this.prizeLocker = this.PrepareLocker(prize.item);
		this.prize = prize;
		// Clip name is built from the locker index, so a clip must exist for each locker.
		string animationName = "intoLocker" + prizeLocker;
		this.prizeMover.enabled = true;
		this.prizeMover.spriteName = "basketball_icon_" + prize.Item.code_name;
		this.animation.Play(animationName);
	}

	// Events

	void OnIntroNewLocker()
	{
		// Each locker position moves to the front (-1 +z)
		int n = lockers.Length - 1;
		// Each locker takes the next one's item, dropping the front one.
		for (int i = 0; i < n; ++i)
		{
			lockers[i].itemId = lockers[i+1].itemId;
			lockers[i].Refresh();
		}

		// Now place the new Item into the back-most
		SpinToWinLocker locker = lockers[n];
		locker.itemId = newLockerItemId;
		locker.Refresh();

		// Pop open the locker is there isn't a prize to award
		if (newLockerQuantity == 0)
		{
			locker.animation.Play("openLocker");
		}

		// Cleared so a later shuffle can't reuse this item.
		newLockerItemId = 0;

		this.lockerPanel.Refresh();
	}

	void OnPrizeAnimationFinished()
	{
		// Reset the animation
		SpinToWinPrizeInventory.AddPrize(prize);
		prize = null;
		prizeMover.enabled = false;

		// Reset the locker
		lockers[prizeLocker].Refresh();
		this.lockerPanel.Refresh();

		busy = false;
	}
}
