/*
 * On wake, finds the RadioButtonGroup on its immediate parent and passes each click to it, so the
 * button must sit directly under the group, or the reference stays null.
 */
using System;
using UnityEngine;
using Component = UnityEngine.Component;
using Object = UnityEngine.Object;

class RadioButton : GPBehavior
{
	public GameObject background;
    
	private RadioButtonGroup group;

	private void Awake()
	{
		GameObject parent = transform.parent.gameObject;
		group = parent.GetComponent<RadioButtonGroup>();
	}
	
	private void OnClick()
	{
		group.OnRadioButtonClick(this);
	}
}
