/*
 * A button that toggles the debugNetConnectionOn option when clicked and shows Web: On or Off on
 * its label.
 */
using UnityEngine;
using ELMERIA;

class WebButton : GPBehavior
{
	public UILabel	caption;

	private Config.BoolOption on;

	void Awake()
	{
		on = Config.GetBool("debugNetConnectionOn");
		Refresh();
	}

	void Refresh()
	{
		caption.text = "Web: " + (on ? "On" : "Off");
	}

	void OnClick()
	{
		on.Value = !on;
		Refresh();
	}
}
