using System;
using System.Collections;
using System.Reflection;
using UnityEngine;


/// <summary>
/// Cycles through display screens in sequence, showing each valid one for advanceTime seconds. Each
/// type must have a static IsValid(out bool busy) and a static string[] screen.
/// </summary>
class ScreenFlow : GPBehavior
{
    public System.Type[] sequence;
    private ELMERIA.Config.FloatOption defaultAdvanceTime;
    public static float advanceTime;

    static ScreenFlow instance;
    public static Action onCycleFinished;
    /// <summary>
    /// Set during a transition and while paused. Manual advances are ignored while it is set.
    /// </summary>
    static bool busy;

    /// <summary>
    /// Starts at -1, so the first advance shows index 0.
    /// </summary>
    int cursor = -1;
    public static bool isFirstCycle = true;

    void Awake()
    {
        defaultAdvanceTime = ELMERIA.Config.GetFloat("flowAdvanceTime");
        instance = this;
        // Reset on each Awake, so a reloaded flow starts a new first cycle.
        isFirstCycle = true;
    }

    /// <summary>
    /// Instance advance coroutine initiator
    /// </summary>
    void InstanceAdvance()
    {
        // Reached both by scheduled Invoke and by manual advance.
        StartCoroutine(InstanceAdvanceCoroutine());
    }

    IEnumerator InstanceAdvanceCoroutine()
    {
        busy = true;

        // this is just a marker to prevent infinite loops later
        int last = cursor++;

        // reset the cursor
        if (cursor >= sequence.Length)
        {
            cursor = 0;
            isFirstCycle = false;
            if (onCycleFinished != null)
            {
                onCycleFinished();
            }
        }

        bool isValid = false;

        // skip invalid screens until we reach a positively identified
        // authoritative screen
        while (last != cursor)
        {
            // advance time resets to default each screen change
            advanceTime = defaultAdvanceTime;

            ScreenFlowAdvance.onManualAdvance = OnManualAdvance;

	        System.Type screenType = sequence[cursor];
	        var isValidMethod = screenType.GetMethod("IsValid");
		
		    // Out parameter for IsValid. It is read back from args after the reflection call.
		    var args = new object[]{ false };
		    isValid = (bool)isValidMethod.Invoke(null, args);
		    if ((bool)args[0])
		    {
                // if we're busy, back up and reschedule the next advance
                cursor--;
                ScheduleNextAdvance();
                yield break;
		    }
			
    			
            if (isValid)
            {
                var screenField = screenType.GetField("screen");
                var view = screenField.GetValue(null) as string[];

                // ensure nothing is currently being loaded, wait if necessary
                while (ViewManager.IsBusy())
                {
                    yield return ViewManager.WaitForIdle();
                }

                // proceeding is safe, replace the view with the new screen
                ViewManager.Replace(view, "JumbotronScreen", true);

                // Wait for every other view to recognize the message
                yield return new WaitForEndOfFrame();
                
                // After half a second unlock so we can resume advancing
                Invoke("OnTransitionFinished", 0.5f*Time.timeScale);
                break;
            }

            // move to the next screen
            if (++cursor >= sequence.Length)
            {
                // A lap begun from the start (marker -1) ends here, back at the start.
                cursor = last < 0 ? -1 : 0;
                isFirstCycle = false;
                if (onCycleFinished != null)
                {
                    onCycleFinished();
                }
            }
        }

        // Runs whether or not a screen was shown, so an empty lap also retries later.
        ScheduleNextAdvance();
    }

    /// <summary>
    /// Invoked once the screen transition has finished
    /// </summary>
    void OnTransitionFinished()
    {
        busy = false;
    }

    void OnManualAdvance()
    {
        if (busy)
        {
            return;
        }

        // clear scheduled invokes and do it now
        CancelInvoke("InstanceAdvance");
        InstanceAdvance();
    }

    static void ScheduleNextAdvance()
    {
        // Requires a live instance. Throws if none has woken yet.
        instance.Invoke("InstanceAdvance", advanceTime*Time.timeScale);
    }

    /// <summary>
    /// Start screen flow. Warning: this call is potentially recursive. Tread carefully.
    /// </summary>
    public static void Start()
    {
        // Clears busy so the first advance is not blocked.
        busy = false;
        instance.InstanceAdvance();
    }

    public static void Pause()
    {
        busy = true;
        instance.CancelInvoke("InstanceAdvance");
    }

    public static void Resume()
    {
        // Drops any pending advance before rescheduling, so only one timer stays active.
        busy = false;
        instance.CancelInvoke("InstanceAdvance");
        ScheduleNextAdvance();
    }
}

/// <summary>
/// Click target that asks the flow to advance now. ScreenFlow sets the handler.
/// </summary>
class ScreenFlowAdvance : GPBehavior
{
    public static Action onManualAdvance;

    void OnClick()
    {
        if (onManualAdvance != null)
        {
            onManualAdvance();
        }
    }
}
