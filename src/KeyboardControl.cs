/*
 * Fires on the up or down arrow and pushes a power-up ball on P; the else-if chain acts on at most
 * one key per frame.
 */
using UnityEngine;

public class KeyboardControl : GPBehavior
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            ShootingGame.Instance.OnFire();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            ShootingGame.Instance.OnFire();
        }
        else if (Input.GetKeyDown(KeyCode.P))
        {
            ShootingGame.Instance.PushPowerUpBall();
        }
    }
}
