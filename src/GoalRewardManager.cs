using UnityEngine;

/// <summary>
/// Goal pack: goals scored in matches add up to goalsRequired, then the pack can be opened. Opening
/// gives its booster, empties the goals and starts the clock's wait, during which no goals count.
/// The goals are saved in PlayerPrefs.
/// </summary>
public class GoalRewardManager : MonoBehaviour
{
    public static GoalRewardManager instance;

    public delegate void EventHandler();
    public static event EventHandler OnOpen;

    [Header("Setup")]
    public int goalsRequired = 10;

    public BoosterInfo booster;

    // The wait after opening; the ClockManager on this object when left unset.
    public ClockManager clock;

    public int goals
    {
        get
        {
            return PlayerPrefs.GetInt("GoalRewardGoals", 0);
        }

        set
        {
            PlayerPrefs.SetInt("GoalRewardGoals", value);
        }
    }

    public static void NotifyOpen()
    {
        if (OnOpen != null)
            OnOpen();
    }

    private void Awake()
    {
        instance = this;

        if (clock == null)
            clock = GetComponent<ClockManager>();
    }

    public bool IsAvailable()
    {
        return clock == null || !clock.IsWaiting();
    }

    public bool CanOpen()
    {
        return IsAvailable() && goals >= goalsRequired;
    }

    public void Open()
    {
        if (!CanOpen())
            return;

        goals = 0;

        if (clock != null)
            clock.RestartTime();

        if (booster != null)
            booster.OpenBooster();

        NotifyOpen();
    }
}
