/*
 * Lists, in order, the element names that make up the social view.
 */
using UnityEngine;

class SocialView : View
{
	public static string[] view	= new string[] { 
		"Asphalt Background Element",
		"Top Border Element",
		"Menu",
		"Social Title Element",
		"Bottom Border Element",
		"Social Element",
		"Back Button Element",
	};
}
