// Stand-in for the Ultimate Mobile local notifications (UM_NotificationController): keeps what is
// scheduled until it is cancelled; nothing is ever delivered.
using System.Collections.Generic;
using SA.Common.Pattern;

public class UM_NotificationController : Singleton<UM_NotificationController>
{
    public class Notification
    {
        public int id;
        public int seconds;
    }

    public readonly List<Notification> scheduled = new List<Notification>();
    int lastId;

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        Notification notification = new Notification { id = ++lastId, seconds = seconds };
        scheduled.Add(notification);
        return notification.id;
    }

    public void CancelLocalNotification(int id)
    {
        scheduled.RemoveAll(n => n.id == id);
    }

    public void CancelAllLocalNotifications()
    {
        scheduled.Clear();
    }
}
