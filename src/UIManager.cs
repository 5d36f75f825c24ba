/*
 * Runs the free-kick contest screen. On enable it restores both players' three result toggles from
 * GameGlobalsSoccer, moves the otherTurn marker onto the waiting player's panel and shows the turn
 * confirmation. Start then, if a soccer game manager exists, locks the toggles and shows the try
 * number, distance, and wall and goalkeeper icons. BeginTurn hides the confirmation and hands
 * control to whichever game manager is present.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class UIManager : MonoBehaviour
{

    public static UIManager instance;

    [Header("Game Independent Elements")]
    public Text timeToEnd;

    [Space]
    [Header("Free Kick Contest Elements")]
    public GameObject panelConfirmTurn;
    public Text confirmMessageLabel;
    public Text distanceLabel;
    public GameObject iconWall;
    public GameObject iconGloves;

    public GameObject panelPlayer1;
    public GameObject panelPlayer2;

    public List<Toggle> pointsPlayer1;
    public List<Toggle> pointsPlayer2;

    public GameObject otherTurn;
    public Button btnTurnConfirm;

    void Awake()
    {
        instance = this;

    }

    void Start()
    {
        if (GameManagerSoccer.instance != null)
        {
            BeginTripleContest();
        }

    }
    void OnEnable()
    {

        // -1, set when Play starts a contest, skips the restore, so the toggles keep their current
        // state.
        if (GameGlobalsSoccer.currentFreeKickPoint > -1)
        {
            for (int i = 0; i < 3; i++)
            {
                pointsPlayer1[i].isOn = GameGlobalsSoccer.freeKickContestPlayer1[i];
                pointsPlayer2[i].isOn = GameGlobalsSoccer.freeKickContestPlayer2[i];

            }
        }

        if (GameGlobalsSoccer.isPlayerOneTurn)
        {
            // The marker goes under the other player's panel, and the label names the player who
            // kicks now. localPosition is then zeroed to place the marker at the panel's origin.
            otherTurn.transform.SetParent(panelPlayer2.transform);
            confirmMessageLabel.text = "Player 1";

        }
        else
        {
            otherTurn.transform.SetParent(panelPlayer1.transform);
            confirmMessageLabel.text = "Player 2";

        }
        otherTurn.transform.localPosition = Vector3.zero;
        panelConfirmTurn.SetActive(true);


    }

    public void UpdateScores()
    {
        for (int i = 0; i < 3; i++)
        {
            pointsPlayer1[i].isOn = GameGlobalsSoccer.freeKickContestPlayer1[i];
            pointsPlayer2[i].isOn = GameGlobalsSoccer.freeKickContestPlayer2[i];

        }
    }

    public void BeginTripleContest()
    {

        for (int i = 0; i < 3; i++)
        {
            // Disabling the Toggle components stops them reacting to clicks, while code can still
            // set isOn, as UpdateScores does.
            pointsPlayer1[i].enabled = false;
            pointsPlayer2[i].enabled = false;
        }
        // The point index starts at zero, so index 0 shows Try #1.
        distanceLabel.text = "Try #" + (GameGlobalsSoccer.currentFreeKickPoint + 1) + "\n Distance: " + GameGlobalsSoccer.currentDistance + " m.";

        iconGloves.SetActive(GameGlobalsSoccer.withGoalkeeper);
        iconWall.SetActive(GameGlobalsSoccer.withWall);
    }

    public void BeginTurn()
    {
        panelConfirmTurn.SetActive(false);
        // The soccer manager comes first when both managers exist.
        if (GameManagerSoccer.instance != null)
        {
            GameManagerSoccer.instance.BeginTurn();
        }
        else if (GameManagerNBARL.instance != null)
        {
            GameManagerNBARL.instance.BeginTurn();
        }
    }






}
