/*
 * Element names that ViewManager shows for the options screen.
 */
using UnityEngine;

class OptionsView : View
{
	new public static string[] view = new string[] {
		"Asphalt Background Element",
		"Top Border Element",
		"Menu",
		"Options Title Element",
		"Bottom Border Element",
		"Options Element",
		"Back Button Element",
	};
}
