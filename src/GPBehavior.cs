/*
 * MonoBehaviour base that sends warnings through GPBase's per-type filtering and hands animation
 * requests to AnimateTo.Target; its Spam, Debug, Info and Assert calls compile away unless
 * ENABLE_LOG or ENABLE_ASSERT is defined.
 */
using UnityEngine;
using System.Diagnostics;


public class GPBehavior : MonoBehaviour
{
    [Conditional("ENABLE_LOG")]
    protected void LogSpam(string message)
    {
    }
    
    [Conditional("ENABLE_LOG")]
    protected void LogDebug(string message)
    {
    }

    [Conditional("ENABLE_LOG")]
    protected void LogInfo(string message)
    {
    }

    protected void LogWarning(string message)
    {
        // GetType() makes the threshold come from the concrete component's own logLevel option.
        GPBase.LogWarningInternal(message, this.GetType());
    }

	[Conditional("ENABLE_ASSERT")]
	protected static void Assert(bool condition, string message)
    {
    }

    // Helper functions to throw in an Animation component and return the animation clip name for use in state callbacks
    public AnimationClip AnimateToTarget(Vector3 position, Quaternion? rotation = null, float duration = 0, float speed = 0,
                                         string animName = "AnimateTo",
                                         string callback = null, float callbackTime = 1, bool defer = false)
    {
        // Builds the clip on this component's game object and returns it to the caller.
        AnimationClip animTo = AnimateTo.Target(gameObject, position, rotation, duration, speed, animName, callback, callbackTime, defer);
        return animTo;
    }
}
