/*
 * Forwards a click on this widget to ShootingGame.Instance.PushPowerUpBall.
 */
using UnityEngine;

class PushPowerUpButton : GPBehavior
{
	void OnClick()
	{
		ShootingGame.Instance.PushPowerUpBall();
	}
}
