/*
 * Schedules and cancels local notifications through an Android Java object whose class name is the
 * configured bundle ID plus ".ScheduledNotification". The static constructor resolves that object
 * and Unity's current activity once, on first use of the class.
 */
using UnityEngine;

public static class GPLocalNotification
{
    private static ELMERIA.Config.StringOption androidBundleID;
    private static AndroidJavaClass unityPlayer;
    private static AndroidJavaObject currentActivity;
    private static AndroidJavaObject notificationScheduler;

    static GPLocalNotification()
    {
        androidBundleID = ELMERIA.Config.GetString("androidBundleID");

        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        notificationScheduler = new AndroidJavaObject (androidBundleID + ".ScheduledNotification");
    }

    public static void ScheduleNotification(string message, int seconds, string key)
    {
        // The key travels as its string hash, so cancelling needs the same key that was used to
        // schedule.
        notificationScheduler.Call ("createScheduledNotification", currentActivity, message, seconds, key.GetHashCode());
    }

    public static void CancelNotification(string message, string key)
    {
        notificationScheduler.Call ("cancelScheduledNotification", currentActivity, message, key.GetHashCode());
    }

}
