/*
 * Element names that ViewManager shows for the message table screen: the empty screen's elements
 * plus the filter buttons and the table.
 */
using UnityEngine;

class MessagesTableView : View
{
	new public static string[] view = new string[] {
		"Asphalt Background Element",
		"Top Border Element",
		"Menu",
		"Messages Title Element",
		"Messages Element",
		"Messages Filter Buttons Element",
		"Bottom Border Element",
		"Messages Table Element",
		"Back Button Element",
	};
}
