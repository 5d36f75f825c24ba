/*
 * Schedules and cancels local notifications, storing each scheduled id in PlayerPrefs under
 * "LocalNotification_" plus a caller key so it can later be cancelled by that key.
 */
using UnityEngine;
using SA.Common.Pattern;

public static class NotificationsManager
{
    public static void CreateNotification(string key, string title, string message, int seconds)
    {
        int id = Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(title, message, seconds);
        PlayerPrefs.SetInt("LocalNotification_" + key, id);
    }

    public static void CancelNotification(string key)
    {
        // -1 is the default for a key that was never stored, so only ids of zero or more are
        // cancelled. Scheduling again under the same key overwrites the stored id.
        int id = PlayerPrefs.GetInt("LocalNotification_" + key, -1);
        if(id >= 0)
           Singleton<UM_NotificationController>.Instance.CancelLocalNotification(id);
    }

    public static void CancelAllNotifications()
    {
        Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
    }
}
