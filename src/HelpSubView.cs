/*
 * Ordered element names for the help sub-page: it uses the sub table instead of HelpView's table,
 * and has no version element.
 */
#region Using Statements
using UnityEngine;

#endregion

class HelpSubView
{
	public static string[] view = new string[] { 
		"Asphalt Background Element", 
		"Top Border Element", 
		"Menu",
		"Help Title Element",
		"Bottom Border Element",
		"Help Element",
		"Help Sub Table Element",
		"Back Button Element",
	};
}
