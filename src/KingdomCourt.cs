/*
 * One court button in the kingdom grid. Initialize fills in the name, the king's score and a logo
 * chosen by promotion first, then royal level, then the king's favorite team. Clicking the button
 * selects the court and pushes the court details view.
 */
#region Using Statements
using UnityEngine;
#endregion

class KingdomCourt : MapCourt
{
	public UILabel courtNameLabel;
	public UILabel scoreLabel;
	public UISprite teamLogo;
	
	// PUBLIC
	public override void Initialize( Court court )
	{
		this.court = court;
		// Initialize reads king.score, so court.King must not be null; KingdomGrid only passes
		// courts whose king is the local player.
		PlayerCourt king = court.King;
		
		// All courts will have these two things
		courtNameLabel.text = court.name;
		// Three digits with zero padding: a score of 7 shows "007".
		scoreLabel.text = king.score.ToString( "000" );
		
		if( court.promotion != 0 )
		{
			Promotion promotion = court.Promotion;
			GameObject prefab = ResourcesAgent.Load( "Promotions/"+promotion.code_name ) as GameObject;
			UIAtlas teamSprites = prefab.GetComponent<UIAtlas>();
			teamLogo.atlas = teamSprites;
			teamLogo.spriteName = "small";
		}
		else if( court.royal_level > 0 )
		{
			Team team = TeamAgent.FindTeamByShortName( Team.RoyalTeams[court.royal_level] );
			teamLogo.spriteName = team.code_name;
		}
		else if( court.king != 0 )
		{
			Player player = king.Player;
			if( player.favorite_team != 0 )
			{
				Team team = king.Player.FavoriteTeam;
				teamLogo.spriteName = team.code_name;
			}
			else
				teamLogo.enabled = false;
		}
		
		// Resizes the sprite to its pixel size; this also runs when the logo was disabled.
		teamLogo.MakePixelPerfect();
	}
	
	// PRIVATE
	void OnClick()
	{
		Broker.SelectedMapCourt = this;
		ViewManager.Push( typeof(CourtDetailsView), true, null, null );
	}
}
