using UnityEngine;

/// <summary>
/// Relays goals, pre-goals, failed shots, the end of a match and a change of control type to
/// every listener through static events. The instance methods are the entry points for the
/// scene's scripts.
/// </summary>
public class EventManager : MonoBehaviour
{
    public static EventManager instance;

    public delegate void EventHandler();
    public delegate void EventHandlerGoal(string goalPlace);
    public delegate void EventHandlerMatch(int p1Points, int p2Points);

    public static event EventHandlerGoal OnGoalEvent;
    public static event EventHandlerGoal OnPreGoalEvent;
    public static event EventHandlerGoal OnFailGoalEvent;
    public static event EventHandlerMatch OnMatchEndedEvent;
    public static event EventHandler OnControlTypeChangedEvent;

    private void Awake()
    {
        instance = this;
    }

    public static void NotifyGoal(string goalPlace)
    {
        if (OnGoalEvent != null)
            OnGoalEvent(goalPlace);
    }

    public static void NotifyPreGoal(string goalPlace)
    {
        if (OnPreGoalEvent != null)
            OnPreGoalEvent(goalPlace);
    }

    public static void NotifyFailGoal(string goalPlace)
    {
        if (OnFailGoalEvent != null)
            OnFailGoalEvent(goalPlace);
    }

    public static void NotifyMatchEnded(int p1Points, int p2Points)
    {
        if (OnMatchEndedEvent != null)
            OnMatchEndedEvent(p1Points, p2Points);
    }

    public static void NotifyControlTypeChanged()
    {
        if (OnControlTypeChangedEvent != null)
            OnControlTypeChangedEvent();
    }

    public void OnGoalTriggerEvent(string goalPlace)
    {
        NotifyGoal(goalPlace);
    }

    public void OnPreGoalTriggerEvent(string goalPlace)
    {
        NotifyPreGoal(goalPlace);
    }

    public void OnGoalFailedTriggerEvent(string goalPlace)
    {
        NotifyFailGoal(goalPlace);
    }

    // A shot seen missing while the ball is still in play; listeners hear it as a failed shot.
    public void LaunchInGameFailEvent(string goalPlace)
    {
        NotifyFailGoal(goalPlace);
    }

    public void OnMatchEndedTriggerEvent(int p1Points, int p2Points)
    {
        NotifyMatchEnded(p1Points, p2Points);
    }

    public void OnControlTypeChangedTriggerEvent()
    {
        NotifyControlTypeChanged();
    }
}
