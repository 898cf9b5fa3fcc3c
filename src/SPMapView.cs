/*
 * Lists the view elements that make up the single-player map screen, including its tutorial and
 * zoom buttons.
 */
using UnityEngine;

class SPMapView : View
{
    public static string[] view = new string[] {
        "Asphalt Background Element",
        "SP Map Element",
        "Top Border Element",
		"Menu",
		"SP Map Title Element",
		"SP Tutorial Element",
        "SP Map Zoom Buttons Element"
    };
}
