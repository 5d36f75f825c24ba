using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the player's totals (coins, rings, fans), the item lists, the boosters and the
/// championship in progress, and settles the end of every match. The totals are saved in
/// PlayerPrefs, so they survive a restart.
/// </summary>
public class GameManager : MonoBehaviour
{
    public delegate void EventHandler();
    public delegate void EventHandlerGoals(int p1Goals, int p2Goals);

    public static event EventHandler OnChangeCoins;
    public static event EventHandler OnChangeRings;
    public static event EventHandler OnChangeFans;
    public static event EventHandler OnChangeCurrentChampionship;
    public static event EventHandlerGoals OnEndGame;

    [Header("Items")]
    public List<CarInfo> carsList;
    public List<SkinInfo> skinsList;
    public List<TrailInfo> trailsList;

    [Header("Championships")]
    public List<ChampionshipInfo> championshipsList;

    [Header("Boosters")]
    public List<BoosterInfo> boostersList;

    // Filled from the scene's GameManager when it wakes.
    public static List<CarInfo> cars = new List<CarInfo>();
    public static List<SkinInfo> skins = new List<SkinInfo>();
    public static List<TrailInfo> trails = new List<TrailInfo>();
    public static List<ChampionshipInfo> championships = new List<ChampionshipInfo>();
    public static List<BoosterInfo> boosters = new List<BoosterInfo>();

    public static SkinInfo currentIASkin;

    // The championship reached and the one in progress are saved, as the totals are.
    public static int currentChampionship
    {
        get
        {
            return PlayerPrefs.GetInt("CurrentChampionship", 0);
        }

        set
        {
            PlayerPrefs.SetInt("CurrentChampionship", value);
        }
    }

    public static bool championshipInited
    {
        get
        {
            return PlayerPrefs.GetInt("ChampionshipInited", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt("ChampionshipInited", value ? 1 : 0);
        }
    }

    // Wins in the championship in progress.
    public static int championshipStep
    {
        get
        {
            return PlayerPrefs.GetInt("ChampionshipStep", 0);
        }

        set
        {
            PlayerPrefs.SetInt("ChampionshipStep", value);
        }
    }

    public static int coins
    {
        get
        {
            return PlayerPrefs.GetInt("Coins", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Coins", value);
            NotifyChangeCoins();
        }
    }

    public static int rings
    {
        get
        {
            return PlayerPrefs.GetInt("Rings", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Rings", value);
            NotifyChangeRings();
        }
    }

    // Fans may go negative after championship penalties.
    public static int fans
    {
        get
        {
            return PlayerPrefs.GetInt("Fans", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Fans", value);
            NotifyChangeFans();
        }
    }

    public static void NotifyChangeCoins()
    {
        if (OnChangeCoins != null)
            OnChangeCoins();
    }

    public static void NotifyChangeRings()
    {
        if (OnChangeRings != null)
            OnChangeRings();
    }

    public static void NotifyChangeFans()
    {
        if (OnChangeFans != null)
            OnChangeFans();
    }

    public static void NotifyChangeCurrentChampionship()
    {
        if (OnChangeCurrentChampionship != null)
            OnChangeCurrentChampionship();
    }

    public static void NotifyEndGame(int p1Goals, int p2Goals)
    {
        if (OnEndGame != null)
            OnEndGame(p1Goals, p2Goals);
    }

    /// <summary>
    /// Hands the inspector lists to the statics; a list left unset keeps what is already there.
    /// </summary>
    private void Awake()
    {
        if (carsList != null)
            cars = carsList;
        if (skinsList != null)
            skins = skinsList;
        if (trailsList != null)
            trails = trailsList;
        if (championshipsList != null)
            championships = championshipsList;
        if (boostersList != null)
            boosters = boostersList;
    }

    public static CarInfo GetSelectedCar()
    {
        return cars.Find(item => item != null && item.selected);
    }

    public static SkinInfo GetSelectedSkin()
    {
        return skins.Find(item => item != null && item.selected);
    }

    public static TrailInfo GetSelectedTrail()
    {
        return trails.Find(item => item != null && item.selected);
    }

    public static BoosterInfo GetBoosterByID(string id)
    {
        return boosters.Find(booster => booster != null && booster.id == id);
    }

    /// <summary>
    /// End of a match. The end panel hears OnEndGame before the goals are counted, so it reads the
    /// goal pack as it was during the match. RewardManager adds the totals itself.
    /// </summary>
    public static void EndAllStarGame(int p1Goals, int p2Goals)
    {
        NotifyEndGame(p1Goals, p2Goals);

        // The match reward takes the goal difference: a loss costs fans.
        if (RewardManager.instance != null)
            RewardManager.instance.CalculateReward(p1Goals - p2Goals);

        AddGoalsToPack(p1Goals);

        if (championshipInited)
            EndChampionshipMatch(p1Goals, p2Goals);
    }

    // The goals count toward the goal pack only while it is available and not yet openable.
    private static void AddGoalsToPack(int goals)
    {
        GoalRewardManager goalReward = GoalRewardManager.instance;
        if (goalReward != null && goalReward.IsAvailable() && !goalReward.CanOpen())
            goalReward.goals = System.Math.Min(goalReward.goals + goals, goalReward.goalsRequired);
    }

    /// <summary>
    /// A win moves the championship one step; the last win pays its reward and moves on to the
    /// next championship. A loss ends it with the fans penalty. A draw changes nothing.
    /// </summary>
    private static void EndChampionshipMatch(int p1Goals, int p2Goals)
    {
        if (p1Goals == p2Goals)
            return;

        ChampionshipInfo championship = championships[currentChampionship];

        if (p1Goals > p2Goals)
        {
            championshipStep++;

            if (championshipStep < championship.matchs)
            {
                NotifyChangeCurrentChampionship();
                return;
            }

            if (RewardManager.instance != null)
                RewardManager.instance.CalculateChampionshipReward(championship);

            if (currentChampionship < championships.Count - 1)
                currentChampionship++;
        }
        else if (RewardManager.instance != null)
        {
            RewardManager.instance.CalculateChampionshipPenalization(championship);
        }

        championshipInited = false;
        championshipStep = 0;
        NotifyChangeCurrentChampionship();
    }

    public static void EndFreeKickGame(int p1Goals, int p2Goals)
    {
        NotifyEndGame(p1Goals, p2Goals);

        if (RewardManager.instance != null)
            RewardManager.instance.CalculateFreeKickReward();

        AddGoalsToPack(p1Goals);
    }
}
