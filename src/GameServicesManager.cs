/*
 * Connects the player through UM_GameServiceManager and exposes achievement and leaderboard calls
 * to the rest of the game. Login and Logout store a flag in PlayerPrefs under GSLogin, and Start
 * reads that flag to decide whether to connect on launch. Score submissions come back through
 * HandleActionScoreSubmitted, which only logs the outcome.
 */
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Pattern;

/// <summary>
/// Persistent wrapper for sign-in, achievements and leaderboards. The first instance is kept; a
/// copy in a reloaded scene destroys itself.
/// </summary>
public class GameServicesManager : MonoBehaviour
{
    public static GameServicesManager instance;

    public List<string> achievementsIds;
    public List<string> leaderboardsIds;

    void OnEnable()
    {
        // Handlers are attached here and removed in OnDisable, so a disabled or destroyed object
        // receives no service events.
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
        UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
    }

    void OnDisable()
    {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
        UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            // Returning here stops a self-destroying copy from overwriting the static reference.
            return;
        }

        instance = this;
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);

        // GSLogin defaults to 1, so auto-login happens on the first launch. Logout sets it to 0.
        if (PlayerPrefs.GetInt("GSLogin", 1) == 1)
			Login ();
    }

    void OnPlayerConnected()
    {
        Debug.Log("Player Connected");
    }
    void OnPlayerDisconnected()
    {
        Debug.Log("Player Disconnected");
    }

    public void Login()
    {
		// Connect is requested only when not already connected, but the flag is stored as 1 either
		// way.
		if (UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.Instance.Connect();
        }

        PlayerPrefs.SetInt("GSLogin", 1);
    }

    public void Logout()
    {
        if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.Instance.Disconnect();
        }

        // Storing 0 stops Start from connecting on later launches until Login runs again.
        PlayerPrefs.SetInt("GSLogin", 0);
    }

    #region Achievements
    public void ShowAchievements()
    {
        UM_GameServiceManager.Instance.ShowAchievementsUI();
    }

    public void ReportAchievement(string id)
    {
        UM_GameServiceManager.Instance.UnlockAchievement(id);
    }

    //In case your game achievement isn't a single event 
    public void ReportAchievement(string id, float percentage)
    {
        UM_GameServiceManager.Instance.IncrementAchievement(id, percentage);
    }

    public void ReportAchievementByStep(string id, int step)
    {
        UM_GameServiceManager.Instance.IncrementAchievementByCurrentSteps(id, step);
    }
    #endregion

    #region Leaderboards

    public void ShowLeaderboards()
    {
        UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
    }

    public void ShowLeaderboards(string id)
    {
        UM_GameServiceManager.Instance.ShowLeaderBoardUI(id);
    }

    public void SubmitScore(string id, int score)
    {
        UM_GameServiceManager.Instance.SubmitScore(id, score);
    }

    void HandleActionScoreSubmitted(UM_LeaderboardResult res)
    {
        if (res.IsSucceeded)
        {
            // The logged value is the player's weekly global score, read from the leaderboard
            // returned with the result.
            UM_Score playerScore = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.WEEK, UM_CollectionType.GLOBAL);
            Debug.Log("Score submitted, new player high score: " + playerScore.LongScore);
        }
        else
        {
            Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
        }
    }
    #endregion
}
