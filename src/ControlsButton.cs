/*
 * Clicking pushes the controls view onto the ViewManager stack.
 */
using UnityEngine;

class ControlsButton : GPBehavior
{
	void OnClick()
	{
		ViewManager.Push(typeof(ControlsView));
	}
}
