using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The alert agent is responsible for showing any modal alert sent by the server.
/// </summary>
public static class AlertAgent
{
    static AlertAgent()
    {
        WebAgent.HandleWebResults("alert", HandleAlert, false);
    }

    public static void Initialize() { }

    /// <summary>
    /// The last received alert.
    /// </summary>
    public static Alert alert = null;

    /// <summary>
    /// The IDs of messages that we've already seen.
    /// </summary>
    static private HashSet<int> seenIds = new HashSet<int>();

    /// <summary>
    /// Processes a JSON response.
    /// </summary>
    private static void HandleAlert(object json, ref bool interrupt)
    {
        Alert[] alerts;
        Reflect.FromJson(out alerts, json);

        /// Find a new unseen alert. If we find a blocking one, we'll take that.
        Alert candidate = null;
        // A blocking alert is taken even when it has been seen before. Of the unseen non-blocking
        // ones, the last in the list wins.
        foreach (Alert a in alerts)
        {
            if (a.blocking == true)
            {
                candidate = a;
                break;
            }
            else if (seenIds.Contains(a.id) == false)
            {
                candidate = a;
            }
        }

        /// If we didn't find a new candidate to show, bail out.
        if (candidate == null)
            return;

        alert = candidate;
        // Marks the alert seen, so a later batch will not show it again unless it is blocking.
        seenIds.Add(candidate.id);

        GenericPopup.Show(alert.title, alert.text);

        /// If the alert is blocking, then we need to quit the game after
        /// the popup has been dismissed.
        if (alert.blocking == true)
        {
            GenericPopup.onDismiss += OnFatalPopupDismissed;
            // Stops handling the rest of this response so the game halts behind the popup.
            WebAgent.AbortDispatch_Dangerous();
        }
    }

    /// Quits the game.
    private static void OnFatalPopupDismissed()
    {
        // Unsubscribes first so the handler runs once per blocking alert.
        GenericPopup.onDismiss -= OnFatalPopupDismissed;
        GameMode.TransitionToMain();
    }
}
