/*
 * Sets the kingdom filter when this toggle becomes active; deactivation is ignored.
 */
#region Using Statements
using UnityEngine;
#endregion

class KingdomFilterButton : GPBehavior
{
	public KingdomView.FilterType filter;
	
	void OnActivate( bool isActive )
	{
		if( isActive ) KingdomLogic.Filter = filter;
	}
}
