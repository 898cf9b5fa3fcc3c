/*
 * Ordered element names for the main help page, which includes the help table and a version
 * element.
 */
#region Using Statements
using UnityEngine;

#endregion

class HelpView : View
{
	public static new string[] view = new string[] { 
		"Asphalt Background Element", 
		"Top Border Element", 
		"Menu",
		"Help Title Element",
		"Bottom Border Element",
		"Help Element",
		"Help Table Element",
		"Version Element",
		"Back Button Element",
	};
}
