using UnityEngine;

/// <summary>
/// Each time the button is enabled, it becomes clickable only if Broker reports a network
/// connection.
/// </summary>
class MenuButtonRequiresNetwork : GPBehavior
{
	void OnEnable()
	{
		GetComponent<UIButton>().isEnabled = Broker.NetConnectionOn;
	}
}
