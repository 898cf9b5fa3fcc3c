/*
 * Switches the wait indicator off whenever this object is destroyed.
 */
using UnityEngine;

class StopWaitIndicator : GPBehavior
{
	void OnDestroy()
	{
		WaitIndicator.Off();
	}
}
