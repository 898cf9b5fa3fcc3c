/*
 * Forwards a click on this widget to ShootingGame.Instance.OnFire.
 */
using UnityEngine;

class ShootButton : GPBehavior
{
	void OnClick()
	{
		ShootingGame.Instance.OnFire();
	}
}
