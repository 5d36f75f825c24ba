// Stand-in for the Ultimate Mobile game services (UM_GameServiceManager and its types): Connect/Disconnect
// change the connection state and raise the events; while connected, achievements and the best score of
// each leaderboard are kept. No server, no UI (the last UI asked for is noted).
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

public enum UM_ConnectionState
{
    DISCONNECTED,
    CONNECTED
}

public enum UM_TimeSpan
{
    WEEK
}

public enum UM_CollectionType
{
    GLOBAL
}

public class UM_Score
{
    public long LongScore { get; private set; }

    public UM_Score(long score)
    {
        LongScore = score;
    }
}

public class UM_Leaderboard
{
    internal long best = long.MinValue;

    // One best score is kept, whatever the span and collection.
    public UM_Score GetCurrentPlayerScore(UM_TimeSpan span, UM_CollectionType collection)
    {
        return best == long.MinValue ? null : new UM_Score(best);
    }
}

public class UM_Error
{
    public int Code { get; private set; }
    public string Description { get; private set; }

    public UM_Error(int code, string description)
    {
        Code = code;
        Description = description;
    }
}

public class UM_LeaderboardResult
{
    public bool IsSucceeded { get { return Error == null; } }
    public UM_Leaderboard Leaderboard { get; private set; }
    public UM_Error Error { get; private set; }

    public UM_LeaderboardResult(UM_Leaderboard leaderboard, UM_Error error)
    {
        Leaderboard = leaderboard;
        Error = error;
    }
}

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

    public UM_ConnectionState ConnectionSate { get; private set; }

    // Kept for the host: achievement progress in percent, achievement steps, leaderboards, last UI asked for.
    public readonly Dictionary<string, float> achievements = new Dictionary<string, float>();
    public readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();
    public readonly Dictionary<string, UM_Leaderboard> leaderboards = new Dictionary<string, UM_Leaderboard>();
    public string shownUI;

    bool IsConnected { get { return ConnectionSate == UM_ConnectionState.CONNECTED; } }

    public void Connect()
    {
        ConnectionSate = UM_ConnectionState.CONNECTED;
        if (OnPlayerConnected != null) OnPlayerConnected();
    }

    public void Disconnect()
    {
        ConnectionSate = UM_ConnectionState.DISCONNECTED;
        if (OnPlayerDisconnected != null) OnPlayerDisconnected();
    }

    public void ShowAchievementsUI()
    {
        if (IsConnected) shownUI = "achievements";
    }

    public void ShowLeaderBoardsUI()
    {
        if (IsConnected) shownUI = "leaderboards";
    }

    public void ShowLeaderBoardUI(string leaderboardId)
    {
        if (IsConnected) shownUI = "leaderboard " + leaderboardId;
    }

    public void UnlockAchievement(string achievementId)
    {
        if (IsConnected) achievements[achievementId] = 100f;
    }

    public void IncrementAchievement(string achievementId, float percentage)
    {
        if (!IsConnected) return;
        float current;
        achievements.TryGetValue(achievementId, out current);
        achievements[achievementId] = Math.Min(100f, current + percentage);
    }

    public void IncrementAchievementByCurrentSteps(string achievementId, int steps)
    {
        if (IsConnected) achievementSteps[achievementId] = steps;
    }

    public void SubmitScore(string leaderboardId, long score)
    {
        if (!IsConnected)
        {
            Submitted(new UM_LeaderboardResult(null, new UM_Error(1, "Player is not connected.")));
            return;
        }
        UM_Leaderboard leaderboard;
        if (!leaderboards.TryGetValue(leaderboardId, out leaderboard))
        {
            leaderboard = new UM_Leaderboard();
            leaderboards[leaderboardId] = leaderboard;
        }
        // Higher always counts as better here, so a lower score never replaces the kept one. A
        // real leaderboard may be sorted with lower scores first.
        leaderboard.best = Math.Max(leaderboard.best, score);
        Submitted(new UM_LeaderboardResult(leaderboard, null));
    }

    static void Submitted(UM_LeaderboardResult result)
    {
        if (ActionScoreSubmitted != null) ActionScoreSubmitted(result);
    }
}
