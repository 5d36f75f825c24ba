using UnityEngine;
using System;

/// <summary>
/// Real-time wait of some hours that survives a restart. The start of the current wait is saved in
/// PlayerPrefs as DateTime ticks under "ClockStart_" plus clockId (the GameObject's name when
/// clockId is empty), so two clocks with the same id share one wait. OnFinishWait is raised once
/// per wait in each run of the game, from Update, once the wait is over.
/// </summary>
public class ClockManager : MonoBehaviour
{
    public delegate void EventHandler();

    public event EventHandler OnFinishWait;
    public event EventHandler OnRestart;

    [Header("Setup")]
    // Length of a wait unless SetTotalTime sets one.
    public int hours = 24;

    public string clockId;

    private double totalSeconds = -1;

    // Start of the wait whose end was already announced in this run.
    private long notifiedStart = -1;

    private void NotifyFinishWait()
    {
        if (OnFinishWait != null)
            OnFinishWait();
    }

    private void NotifyRestart()
    {
        if (OnRestart != null)
            OnRestart();
    }

    private string SaveKey()
    {
        return "ClockStart_" + (string.IsNullOrEmpty(clockId) ? gameObject.name : clockId);
    }

    private long StartTicks()
    {
        long ticks;
        if (long.TryParse(PlayerPrefs.GetString(SaveKey(), string.Empty), out ticks))
            return ticks;

        return -1;
    }

    private TimeSpan TotalTime()
    {
        return TimeSpan.FromSeconds(totalSeconds >= 0 ? totalSeconds : hours * 3600.0);
    }

    public void SetTotalTime(int h, int m, int s)
    {
        totalSeconds = (h * 3600.0) + (m * 60.0) + s;
    }

    // A new wait starts now.
    public void RestartTime()
    {
        PlayerPrefs.SetString(SaveKey(), DateTime.Now.Ticks.ToString());
        notifiedStart = -1;
        NotifyRestart();
    }

    private TimeSpan TimeLeft()
    {
        long start = StartTicks();
        if (start < 0)
            return TimeSpan.Zero;

        TimeSpan left = new DateTime(start) + TotalTime() - DateTime.Now;
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }

    // True while a started wait has time left.
    public bool IsWaiting()
    {
        return TimeLeft() > TimeSpan.Zero;
    }

    /// <summary>
    /// Time left as "hh:mm:ss" with seconds, or as "4h 05m" without them; zero when not waiting.
    /// </summary>
    public string GetCurrentTime(bool showSeconds)
    {
        TimeSpan left = TimeLeft();

        if (showSeconds)
            return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);

        return string.Format("{0}h {1:00}m", (int)left.TotalHours, left.Minutes);
    }

    private void Update()
    {
        long start = StartTicks();
        if (start < 0 || start == notifiedStart || IsWaiting())
            return;

        notifiedStart = start;
        NotifyFinishWait();
    }
}
