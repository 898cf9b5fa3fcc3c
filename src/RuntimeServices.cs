/*
 * Keeps the object assigned in the inspector alive across scene loads.
 */
using UnityEngine;

public class RuntimeServices : GPBehavior
{
    public GameObject googleAnalytics;

    private void Awake()
    {
        Object.DontDestroyOnLoad(googleAnalytics);
    }
}
