/*
 * Element names for the pause screen: the jumbotron plus the pause panel.
 */
using UnityEngine;

class PauseView : View
{
	new public static string[] view = new string[] {
		"Jumbotron Element",
		"Pause Element",
	};
}
