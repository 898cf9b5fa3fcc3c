/*
 * Records this marker's court as selected, then pushes the court details screen.
 */
using UnityEngine;

class MPMapCourtButton : GPBehavior
{
	public MPMapCourt mapCourt;
	
	void OnClick()
	{
		Broker.SelectedMapCourt = mapCourt;
		ViewManager.Push(typeof(CourtDetailsView), true, null, null);
	}
}
