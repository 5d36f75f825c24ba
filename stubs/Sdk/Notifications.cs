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

    // The device's schedule and last id: a restart of the game keeps them (readonly statics are not reset),
    // a fresh world drops them (EngineHost.Reset calls ForgetDevice).
    sealed class Device
    {
        public readonly List<Notification> scheduled = new List<Notification>();
        public int lastId;
    }

    static readonly Device device = new Device();

    public List<Notification> scheduled
    {
        get { return device.scheduled; }
    }

    internal static void ForgetDevice()
    {
        device.scheduled.Clear();
        device.lastId = 0;
    }

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        Notification notification = new Notification { id = ++device.lastId, seconds = seconds };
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
