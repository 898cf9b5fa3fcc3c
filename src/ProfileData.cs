/*
 * Shows the local player's coin count padded to five digits, so 42 appears as "00042".
 */
using UnityEngine;

class ProfileData
	: GPBehavior
{
	// Subviews
	public UILabel coin;

	// Views
	void Start()
	{
		Player player = PlayerAgent.LocalPlayer;
		coin.text = player.coins.ToString("00000");
	}
}
