/*
 * Shows the daily reward panel once on the first run, tracked by a saved flag, and again whenever
 * the ClockManager on the same object finishes waiting. The open button opens the booster and
 * restarts that clock.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardManager : MonoBehaviour
{
    [Header("UI References")]
    public GameObject dailyRewPanel;
    public Button btnOpen;
    public BoosterInfo dailyBooster;

    private ClockManager clock;

    private void Awake ()
    {
        clock = GetComponent<ClockManager> ();

        if (PlayerPrefs.GetInt ("IsFirstDailyReward", 0) == 0) {
            PlayerPrefs.SetInt ("IsFirstDailyReward", 1);
            ShowDailyRewardPanel ();
        }
    }

    void OnEnable ()
    {
        // Removing before adding keeps a re-enable from subscribing twice.
        clock.OnFinishWait -= ShowDailyRewardPanel;
        clock.OnFinishWait += ShowDailyRewardPanel;
        btnOpen.onClick.AddListener (Open);
    }

    void OnDisable ()
    {
        clock.OnFinishWait -= ShowDailyRewardPanel;
        btnOpen.onClick.RemoveListener (Open);
    }

    void Open ()
    {
        dailyBooster.OpenBooster ();
        clock.RestartTime ();
    }

    void ShowDailyRewardPanel ()
    {
        dailyRewPanel.SetActive (true);
    }
}
