/*
 * Plays flick0, flick1 or flick2 at random from its start on each made shot; integer Random.Range
 * excludes its maximum of 3.
 */
using UnityEngine;

public class NetController : GPBehavior
{
    private void Awake()
    {
        Messenger.onShotMade += OnShotMade;
    }
    private void OnDestroy()
    {
        Messenger.onShotMade -= OnShotMade;
    }

    public void OnShotMade(Ball ball, TargetTag targetTag)
    {
        var flickAnimation = "flick" + Random.Range(0, 3);
        animation[flickAnimation].time = 0.0f;
        animation.Play(flickAnimation);
    }
}
