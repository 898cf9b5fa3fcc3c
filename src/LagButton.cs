/*
 * A button that toggles the netLagOn option when clicked and shows Lag: On or Off on its label.
 */
using UnityEngine;
using ELMERIA;

class LagButton : GPBehavior
{
	public UILabel	caption;

	private Config.BoolOption on;

	void Awake()
	{
		on = Config.GetBool("netLagOn");
		Refresh();
	}

	void Refresh()
	{
		caption.text = "Lag: " + (on ? "On" : "Off");
	}

	void OnClick()
	{
		on.Value = !on;
		Refresh();
	}
}
