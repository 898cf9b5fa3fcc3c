/*
 * Requests the player's kingdom and, once courts arrive, swaps in the grid view for the current
 * filter. The static filter and recievedCourts flag are reset on wake. A filter change made before
 * courts arrive is only stored; a later change replaces the view at once.
 */
#region Using Statements
using UnityEngine;

using System.Collections;
#endregion

class KingdomLogic : GPBehavior
{
	static KingdomView.FilterType filter;
	public static KingdomView.FilterType Filter
	{
		get { return filter; }
		set
		{
			if( filter != value )
			{
				filter = value;
				if( recievedCourts )
				{
					ViewManager.Replace( KingdomView.GetFilterView( filter ) );
				}
			}
		}
	}
	
	static bool recievedCourts = false;
	
	void Awake()
	{
		recievedCourts = false;
		filter = KingdomView.FilterType.World;
	}
	
	void Start()
	{
		WaitIndicator.On();
		CourtAgent.onCourtsChanged += OnCourtsChanged;
		new WebRequest( "playercourt/getkingdom" ).Submit( failSilently: false );
	}
	
	void OnDestroy()
	{
		CourtAgent.onCourtsChanged -= OnCourtsChanged;
	}
	
	/// <summary>
	/// Replies to the kingdom request arrive here through CourtAgent.onCourtsChanged.
	/// </summary>
	void OnCourtsChanged()
	{
		WaitIndicator.Off();
		recievedCourts = true;
		StartCoroutine( ReplaceWithGrid() );
	}
	
	/// <summary>
	/// Holds off the replace until no view transition is busy.
	/// </summary>
	IEnumerator ReplaceWithGrid()
	{
		while( ViewManager.IsBusy() )
		{
			yield return ViewManager.WaitForIdle();
		}
		
		ViewManager.Replace( KingdomView.GetFilterView( filter ) );
	}
}
