/*
 * Keeps a static tally of spin-to-win prizes. AddPrize adds up per-item quantities and running
 * totals. UpdatePlayerInventory adds every item to the player, sends one analytics event per item,
 * updates the server and broadcasts the coin, power-up ball and prize totals. Reset replaces the
 * dictionary so a new tally starts.
 */
using UnityEngine;
using System.Collections.Generic;

static class SpinToWinPrizeInventory
{
	// private

	private static int	prizesWon		= 0;
	private static int	coinsWon		= 0;
	private static int	powerupBallsWon	= 0;

	// static

	public static
	Dictionary<int, int> itemToQuantity	= new Dictionary<int, int>();

	public static void	Reset()
	{
		itemToQuantity = new Dictionary<int, int>();
		prizesWon		= 0;
		coinsWon		= 0;
		powerupBallsWon	= 0;
	}

	public static bool AddPrize(SpinToWinPrize prize)
	{
		// prizesWon counts prizes, not their quantities.
		prizesWon++;
		Item item = prize.Item;
		if (item.code_name == "coin")
		{
			coinsWon += prize.quantity;
		}
		else if (item.type == Item.Type.PowerUpBall)
		{
			powerupBallsWon += prize.quantity;
		}
		int i;
		// Returns true when the item already had an entry. A missing key leaves i at 0, so
		// quantities of 2 and then 3 store 5.
		bool ret = itemToQuantity.TryGetValue(prize.item, out i);
		i += prize.quantity;
		itemToQuantity[prize.item] = i;
		return ret;
	}

	public static void UpdatePlayerInventory()
	{
		foreach (KeyValuePair<int, int> kvp in itemToQuantity)
		{
			PlayerItemAgent.AddItem(kvp.Key, kvp.Value);

			Item item = ItemAgent.GetItemById(kvp.Key);
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("prize", item.code_name);
			param.Add("value", kvp.Value.ToString());
			Analytics.TriggerEvent("SpinToWin Won", param, false);
		}

		PlayerItemAgent.UpdateServer();

		Messenger.OnPowerUpBallsWon(powerupBallsWon);
		Messenger.OnCoinWon(coinsWon);
		Messenger.OnPrizesWon(prizesWon);
	}
}
