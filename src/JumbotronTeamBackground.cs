/*
 * Shows a logo for the selected court, or for the selected single-player division, and hides
 * itself when neither gives one. DetermineSprite picks the atlas and sprite. Start applies them at
 * once. Refresh compares them with the last applied sprite and atlas, and on a change plays an
 * outro, swaps the logo and plays an intro. Both static methods go through the instance set in
 * Awake.
 */
#region Using Statements
using UnityEngine;

using System.Collections;
#endregion

class JumbotronTeamBackground : GPBehavior
{
	public UISprite logo;
	public UIAtlas teamLogoAtlas;
	public UIAtlas specialTeamLogoAtlas;
	
	/// <summary>
	/// Set in Awake; Refresh and DetermineSprite need it to be set.
	/// </summary>
	static JumbotronTeamBackground instance = null;
	string oldSprite;
	
	public static void Refresh()
	{
		UIAtlas newAtlas;
		string newSprite = DetermineSprite( out newAtlas );
		// Skips the animation when nothing changed; oldSprite starts null, so a null result before
		// any logo was set counts as unchanged.
		if( newSprite != instance.oldSprite || ( newAtlas != null && newAtlas != instance.logo.atlas ) )
		{
			// The coroutine goes to Scheduler rather than to this object, which SetTeamLogo may
			// have deactivated; Unity does not start coroutines on inactive objects.
			Scheduler.StartCoroutine( instance.InstanceRefresh( newSprite, newAtlas ) );
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		UIAtlas atlas;
		string sprite = DetermineSprite( out atlas );
		SetTeamLogo( sprite, atlas );
	}
	
	IEnumerator InstanceRefresh( string sprite, UIAtlas atlas )
	{
		animation.Play( "outro" );
		// Waits the full outro length before swapping, so the old logo has left before the new one
		// is set.
		yield return new WaitForSeconds( animation[ "outro" ].length );
		SetTeamLogo( sprite, atlas );
		animation.Play( "intro" );
	}
	
	/// <summary>
	/// Cases are checked in order. A royal court whose IsMPCourt is false takes the special atlas
	/// before the promotion check. A court with IsMPCourt true and no promotion, royal level or
	/// king returns null, which hides the logo.
	/// </summary>
	static string DetermineSprite( out UIAtlas atlas )
	{
		string sprite = null;
		
		Court court = Broker.SelectedCourt;
		atlas = instance.teamLogoAtlas;
		
		// With no court, only a selected division gives a logo, named by its display name in lower
		// case.
		if( court == null )
		{
			if( SPDivisionViewLogic.spDivision != null )
			{
				atlas = instance.specialTeamLogoAtlas;
				sprite = SPDivisionViewLogic.spDivision.display_name.ToLower();
			}
		}
		else if( !court.IsMPCourt && court.royal_level > 0 )
		{
			atlas = instance.specialTeamLogoAtlas;
			sprite = court.SPCity.Team.code_name;
		}
		else if( court.promotion != 0 )
		{
			Promotion promotion = court.Promotion;
			GameObject prefab = ResourcesAgent.Load( "Promotions/"+promotion.code_name ) as GameObject;
			atlas = prefab.GetComponent<UIAtlas>();
			sprite = "small";
		}
		else if( court.royal_level > 0 )
		{
			Team team = TeamAgent.FindTeamByShortName( Team.RoyalTeams[court.royal_level] );
			sprite = team.code_name;
		}
		else if( court.king != 0 )
		{
			PlayerCourt playerCourt = court.King;
			// A king without a favorite team leaves sprite null, which hides the logo.
			if( playerCourt.Player.favorite_team != 0 )
			{
				sprite = playerCourt.Player.FavoriteTeam.code_name;
			}
		}
		else if( !court.IsMPCourt ) sprite = court.SPCity.Team.code_name;
		
		return sprite;
	}
	
	void SetTeamLogo( string sprite, UIAtlas atlas )
	{
		oldSprite = sprite;
		logo.atlas = atlas;
		
		// When sprite is null the whole object is hidden, but the atlas and oldSprite are still
		// updated.
		if( sprite != null )
		{
			logo.spriteName = sprite;
			logo.MakePixelPerfect();
			NGUITools.SetActive( gameObject, true );
		}
		else NGUITools.SetActive( gameObject, false );
	}
}
