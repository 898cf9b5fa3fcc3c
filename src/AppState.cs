/*
 * Forwards Unity's pause and quit messages to optional delegates, which Analytics sets to end its
 * session; an unset delegate makes the message a no-op.
 */
using UnityEngine;

class AppState : GPBehavior
{
    public delegate void OnPause(bool pause);
    public OnPause onPause = null;

    public delegate void OnQuit();
    public OnQuit onQuit = null;

    void OnApplicationPause(bool pause)
	{
        if (onPause != null)
            onPause(pause);
	}

    void OnApplicationQuit()
    {
        if (onQuit != null)
            onQuit();
    }
}
