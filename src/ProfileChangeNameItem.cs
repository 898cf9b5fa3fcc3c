/*
 * Hides its parent row and re-lays out the table when the player is already registered or the
 * network is off; clicking opens login in the configured context.
 */
using UnityEngine;


class ProfileChangeNameItem
	: GPBehavior
{
	public UITable table;
	public LoginLogic.Context context = LoginLogic.Context.Profile;

	void Start()
	{
		if (PlayerAgent.LocalPlayer.registered || !Broker.NetConnectionOn)
		{
			NGUITools.SetActive(gameObject.transform.parent.gameObject, false);
			table.Reposition();
		}
	}

	void OnClick()
	{
		LoginLogic.ShowLogin(context);
	}
}
