/*
 * Deallocates any object tagged Ball when it leaves this trigger; other objects are ignored.
 */
using UnityEngine;

class KillBox : GPBehavior
{
    private void OnTriggerExit(Collider other)
    {
        var gameObject = other.gameObject;
        if (gameObject.tag != "Ball") return;

        Ball.Deallocate(gameObject);
    }
}
