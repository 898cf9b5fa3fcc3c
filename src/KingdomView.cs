/*
 * Element lists for the kingdom screen. The base list has no grid; each filter has its own list
 * that adds that filter's grid element. KingdomLogic switches between the filter lists through
 * GetFilterView.
 */
#region Using Statements
using UnityEngine;

using System;
#endregion

class KingdomView : View
{
	/// <summary>
	/// The values matter: KingdomGrid compares a filter with 0 to mean World.
	/// </summary>
	public enum FilterType
	{
		World = 0,
		Super = 1,
		Season = 2,
	}
	
	public static new string[] view = new string[] { 
		"Asphalt Background Element", 
		"Top Border Element", 
		"Menu",
		"Kingdom Title Element",
		"Bottom Border Element",
		"Kingdom Element",
		"Back Button Element",
	};
	
	static string[] worldView = new string[] { 
		"Asphalt Background Element", 
		"Top Border Element", 
		"Menu",
		"Kingdom Title Element",
		"Bottom Border Element",
		"Kingdom Element",
		"Kingdom World Grid Element",
		"Back Button Element",
	};
		
	static string[] superView = new string[] { 
		"Asphalt Background Element", 
		"Top Border Element", 
		"Menu",
		"Kingdom Title Element",
		"Bottom Border Element",
		"Kingdom Element",
		"Kingdom Super Grid Element",
		"Back Button Element",
	};
		
	static string[] seasonView = new string[] { 
		"Asphalt Background Element", 
		"Top Border Element", 
		"Menu",
		"Kingdom Title Element",
		"Bottom Border Element",
		"Kingdom Element",
		"Kingdom Season Grid Element",
		"Back Button Element",
	};
		
	/// <summary>
	/// Maps a filter to its element list; a value outside the enum, such as a cast 3, throws
	/// NotImplementedException.
	/// </summary>
	public static string[] GetFilterView( FilterType type )
	{
		switch( type )
		{
			case FilterType.World:
				return worldView;
			case FilterType.Super:
				return superView;
			case FilterType.Season:
				return seasonView;
			default:
				throw new NotImplementedException();
		}
	}
}
