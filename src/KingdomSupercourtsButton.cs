/*
 * Pushes the supercourts view on click, passing false and no callback or tag.
 */
using UnityEngine;

class KingdomSupercourtsButton : GPBehavior
{
	void OnClick()
	{
		ViewManager.Push( typeof(SupercourtsView), false, null, null );
	}
}
