/*
 * Pushes the favorite-team view and tags it "FavoriteTeam", so a later pop by that tag can return
 * to it.
 */
using UnityEngine;

class FavoriteTeamButton : GPBehavior
{
	void OnClick()
	{
		ViewManager.Push(typeof(FavoriteTeamView));
		ViewManager.Tag("FavoriteTeam");
	}
}
