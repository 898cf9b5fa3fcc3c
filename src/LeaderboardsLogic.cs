/*
 * Drives the leaderboards. It restores the last group and sort from config, requests leaders for
 * them, and switches between the tableless view and the table view. Each request first replaces
 * the screen with LeaderboardsView, saves the choices and turns on the wait indicator. When
 * LeaderboardsAgent reports a new list, the indicator goes off and LeaderboardsTableView replaces
 * the view. The Local group needs a location, so it may stop to report disabled services or to
 * start the location service, and background location updates send a new request. Static members
 * read the single instance set in Awake.
 */
#region Using Statements
using UnityEngine;
using System.Collections;

using ELMERIA;

using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;
#endregion

public enum LeaderboardsGroup { Local, Global, Team, Pro, AllStar, MVP, Royal }
public enum LeaderboardsSort { PlayerScore, KingdomSize }

public class LeaderboardsLogic : GPBehavior
{
	/// <summary>
	/// Set in Awake; the static members throw if no instance has woken.
	/// </summary>
	static LeaderboardsLogic instance = null;
	
	public static LeaderboardsGroup CurrentGroup
	{
		get { return instance.currentGroup; }
	}
	
	public static LeaderboardsSort CurrentSort
	{
		get { return instance.currentSort; }
	}
	
	/// <summary>
	/// Empty-list message for each group, read by GetNoLeadersText.
	/// </summary>
	Dictionary<LeaderboardsGroup, string> noLeadersText = new Dictionary<LeaderboardsGroup, string>();

	
	/*** INSTANCE ***/
	
	// Player Prefs to help make sure leaderboards stay the same if the user accidentially exits the game
	ELMERIA.Config.StringOption groupOption;
	ELMERIA.Config.StringOption sortOption;
	
	LeaderboardsGroup currentGroup;
	LeaderboardsSort currentSort;
	
	void Awake()
	{
		instance = this;
		groupOption = Config.GetString( "leaderboardGroup" );
		sortOption = Config.GetString( "leaderboardSort" );
		// "Empty" in config means nothing was saved and picks the default. Any other stored text
		// must be an enum name, or Enum.Parse throws; e.g. "Team" parses to
		// LeaderboardsGroup.Team.
		currentGroup = (LeaderboardsGroup)( groupOption == "Empty" ? LeaderboardsGroup.Local : (LeaderboardsGroup)System.Enum.Parse( typeof( LeaderboardsGroup ), groupOption ) );
		currentSort = (LeaderboardsSort)( sortOption == "Empty" ? LeaderboardsSort.PlayerScore : (LeaderboardsSort)System.Enum.Parse( typeof( LeaderboardsSort ), sortOption ) );
		
		// All seven groups get an entry, so GetNoLeadersText finds a message for any current
		// group.
		noLeadersText.Add( LeaderboardsGroup.Local, "Become the first King at your current location to rule this leaderboard!" );
		noLeadersText.Add( LeaderboardsGroup.Global, "Become the King of a World court to rule this leaderboard!" );
		noLeadersText.Add( LeaderboardsGroup.Team, "Become the King of a court to represent your favorite MELTANIA Team!" );
		noLeadersText.Add( LeaderboardsGroup.Pro, "Become the King of court at this level to rule this leaderboard!" );
		noLeadersText.Add( LeaderboardsGroup.AllStar, "Become the King of court at this level to rule this leaderboard!" );
		noLeadersText.Add( LeaderboardsGroup.MVP, "Become the King of court at this level to rule this leaderboard!" );
		noLeadersText.Add( LeaderboardsGroup.Royal, "Become the King of court at this level to rule this leaderboard!" );
	}
	
	void Start()
	{
		GPLocationService.onStatusChanged += OnLocationStatusChanged;
		GPLocationService.onBackgroundLocationChanged += OnBackgroundLocationChanged;
		
		LeaderboardsAgent.onLeaderboardsListChanged += OnLeaderboardsListChanged;
	}
	
	void OnDestroy()
	{
		GPLocationService.onStatusChanged -= OnLocationStatusChanged;
		GPLocationService.onBackgroundLocationChanged -= OnBackgroundLocationChanged;
		
		LeaderboardsAgent.onLeaderboardsListChanged -= OnLeaderboardsListChanged;
		
		// Keeps the wait indicator from outliving the screen when a request is still pending.
		WaitIndicator.Off();
	}
	
	void RequestData()
	{
		// Shows the view without a table first, so old rows disappear while the new request is
		// pending.
		StartCoroutine( ReplaceWithNoTable() );
		
		// Stored as enum names, the form that Awake parses back.
		groupOption.Value = currentGroup.ToString();
		sortOption.Value = currentSort.ToString();
		
		WaitIndicator.On();
		RequestLeaders();
	}
	
	void RequestLeaders()
	{
		Hashtable data = new Hashtable();
		data [ "group" ] = currentGroup.ToString();
		data [ "sort" ] = currentSort.ToString();
		
		// Only Local and Team add fields; every other group sends just the group and sort.
		switch( currentGroup )
		{
			case LeaderboardsGroup.Local:
			{
				// Try to get location
				if( GPLocationService.IsDisabled )
				{
					// A disabled service ends here, and no request is sent.
					Messenger.OnLocationServiceDisabled();
					return;
				}
				else if( !GPLocationService.IsRunning )
				{
					GPLocationService.FocusIsExplicit = true;
					GPLocationService.StartService( forceNotification: false );
					// Wait until onStatusChanged and resume then
					return;
				}
				else
				{
					Vector2 location = GPLocationService.RealLocation;
					// Latitude is the vector's y and longitude is its x.
					data [ "lat" ] = location.y;
					data [ "lng" ] = location.x;
					break;
				}
			}
			case LeaderboardsGroup.Team:
			{
				// Add team to top
				data["team"] = PlayerAgent.LocalPlayer.favorite_team;
				break;
			}
		} // End of group switch
		
		LeaderboardsAgent.RequestLeaders( data );
	}
	
	/// <summary>
	/// Group and sort clicks both go through RequestData, and the other choice is kept.
	/// </summary>
	public static void OnGroupButtonClicked( LeaderboardsGroup group )
	{
		instance.currentGroup = group;
		instance.RequestData();
	}
	
	public static void OnSortButtonClicked( LeaderboardsSort sort )
	{
		instance.currentSort = sort;
		instance.RequestData();
	}
	
	/// <summary>
	/// Only a change to disabled is handled; other status changes do nothing here.
	/// </summary>
	public void OnLocationStatusChanged( GPLocationService.Status oldStatus, GPLocationService.Status newStatus )
	{
		if( GPLocationService.IsDisabled )
		{
			Messenger.OnLocationServiceDisabled();
		}
	}
	
	/// <summary>
	/// Refreshes only the Local group, whose results depend on position.
	/// </summary>
	void OnBackgroundLocationChanged( Vector2 location )
	{
		// Send a new request because the group requires updated location info
		if( currentGroup != LeaderboardsGroup.Local ) return;
			
		// Request new leaders now
		RequestLeaders();
	}
	
	void OnLeaderboardsListChanged()
	{
		// Clears the wait indicator, titles the view from the group (AllStar gives "ALLSTAR
		// LEADERS"), then swaps in the table.
		WaitIndicator.Off();
		
		// Setup the title
		Title.Text = currentGroup.ToString().ToUpper() + " LEADERS";
		
		StartCoroutine( ReplaceWithTable() );
	}
	
	/// <summary>
	/// Both replace coroutines wait for ViewManager to go idle, so any transition in progress
	/// finishes before the swap.
	/// </summary>
	IEnumerator ReplaceWithTable()
	{
		while( ViewManager.IsBusy() )
		{
			yield return ViewManager.WaitForIdle();
		}
		
		ViewManager.Replace( typeof(LeaderboardsTableView) );
	}
	
	IEnumerator ReplaceWithNoTable()
	{
		while( ViewManager.IsBusy() )
		{
			yield return ViewManager.WaitForIdle();
		}
		
		ViewManager.Replace( typeof(LeaderboardsView) );
	}
	
	/// <summary>
	/// LeaderboardsTable reads this when the leader list is empty.
	/// </summary>
	public static string GetNoLeadersText()
	{
		return instance.noLeadersText[ instance.currentGroup ];
	}
}
