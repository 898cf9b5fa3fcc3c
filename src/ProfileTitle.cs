/*
 * Sets the screen title to the local player's name in upper case.
 */
using UnityEngine;

class ProfileTitle
	: GPBehavior
{
	// Views
	void Start()
	{					
		Player player = PlayerAgent.LocalPlayer;		
		Title.Text = player.player_name.ToUpper();
	}
}
