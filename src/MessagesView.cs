/*
 * Element names for the messages screen without a table, used while no messages are loaded.
 */
using UnityEngine;

class MessagesView : View
{
	new public static string[] view = new string[] {
		"Asphalt Background Element",
		"Top Border Element",
		"Menu",
		"Messages Title Element",
		"Bottom Border Element",
		"Messages Element",
		"Back Button Element",
	};
}
