/*
 * Runs coroutines for code that has no component of its own, on a hidden host object created on
 * first use; HideAndDontSave keeps it out of saved scenes and alive across scene loads.
 */
using System.Collections;
using UnityEngine;

class SchedulerBehavior : MonoBehaviour
{
}

static class Scheduler
{
    static SchedulerBehavior instance = null;
    
    static void Initialize()
    {
        if (instance != null)
        {
            return;
        }
        GameObject go = new GameObject("Coroutine Scheduler");
        go.hideFlags = HideFlags.HideAndDontSave;
        instance = go.AddComponent<SchedulerBehavior>();
    }
    
    public static Coroutine StartCoroutine(IEnumerator coroutine)
    {
        Initialize();
        return ((MonoBehaviour)instance).StartCoroutine(coroutine);
    }
}
