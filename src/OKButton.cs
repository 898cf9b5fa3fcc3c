/*
 * Forwards clicks to one static callback shared by every instance; with none assigned, a click
 * does nothing.
 */
using UnityEngine;

public class OKButton : GPBehavior
{
    public delegate void OnClickCallback();
    public static OnClickCallback callback;

    void OnClick()
    {
        if (callback != null)
        {
            callback();
        }
    }
}
