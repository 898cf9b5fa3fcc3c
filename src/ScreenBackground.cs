using UnityEngine;

/// <summary>
/// Tracks the last enabled background. ChangeColor throws while none is enabled.
/// </summary>
class ScreenBackground : GPBehavior
{
    static GameObject instance;

    void OnEnable()
    {
        instance = gameObject;
    }

    void OnDisable()
    {
        instance = null;
    }

    /// <summary>
    /// Changes the screen background to the given color
    /// </summary>
    /// <param name="newColor"></param>
    public static void ChangeColor(Color newColor)
    {
        TweenColor.Begin(instance, 0.5f, newColor);
    }

}
