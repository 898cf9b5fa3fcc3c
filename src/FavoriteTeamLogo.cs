/*
 * Shows the local player's favorite team logo by sprite name, and hides the sprite when no
 * favorite team is set.
 */
using UnityEngine;


class FavoriteTeamLogo : GPBehavior {
	public UISprite favoriteTeam;

	public FavoriteTeamLogo() {}

	void Start() {
		var player = PlayerAgent.LocalPlayer;
		var team = player.FavoriteTeam;
		
		if (team != null) {
			favoriteTeam.enabled = true;
			favoriteTeam.spriteName = team.code_name;
			favoriteTeam.MakePixelPerfect();
		}
		else {
			favoriteTeam.enabled = false;
		}
	}
}
