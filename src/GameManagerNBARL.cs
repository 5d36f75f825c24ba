/*
 * Runs a scene as either a timed match against an AI car (gameType 0) or a three-shot triple
 * contest for one or two players (1 and 2). OnEnable reads the mode and saved progress from
 * GameGlobalsSoccer and PlayerPrefs. Init waits for the ball and cars, and GameState then starts a
 * match countdown or a contest ramp. Each goal or finished turn writes progress back to those
 * statics and reloads the scene, so a match or contest carries on across reloads. It ends when
 * EndMatch or EndTripleContest shows the winner and clears the saved clock or point.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GameManagerNBARL : MonoBehaviour
{

    /// <summary>
    /// Points to the instance whose Awake ran last.
    /// </summary>
    public static GameManagerNBARL instance;
    public int gameType;

    [SerializeField]private int carModelSelectedNumber;
    [SerializeField]private int teamSelectedNumber;
    [SerializeField]private int ballTypeNumber;
    public int aiAccuracy = 40;
    /// <summary>
    /// Starts true in each loaded scene; BallTouchTheGround clears it and WaitForResult waits on
    /// it.
    /// </summary>
    public bool isBallOnAir = true;

    [Space]
    [Header("Common")]
    public GameObject player2Car;
    public AdditionalControls player2AdditControls;
    public GameObject playerCar;
    public AdditionalControls playerAdditControls;
    public GameObject ball;
    public GameObject goalP1;
    public GameObject goalP2;

    public bool startToMove;
    /// <summary>
    /// Init waits on these public flags before starting play; this class only reads them.
    /// </summary>
    public bool isPlayerCarUp;
    public bool isPlayer2CarUp;

    [Space]
    [Header("Goal FX and Cameras")]
    public GameObject goalFxP1;
    public GameObject goalFxP2;
    public GameObject goalCameraP1;
    public GameObject goalCameraP2;

    public Transform goalP1ExplosionPoint;
    public Transform goalP2ExplosionPoint;

    public vehicleController[] vcList;
 
    [Header("Score and Time Panel")]
    public UnityEngine.UI.Text timeToStart;

    public GameObject scorePanel;
    public UnityEngine.UI.Text matchTime;
    public GameObject endGamePanel;
    public UnityEngine.UI.Text p1PointsLabel;
    public UnityEngine.UI.Text p2PointsLabel;
    public UnityEngine.UI.Image p1Logo;
    public UnityEngine.UI.Image p2Logo;
    public WinnerCar winnerCarObject;

    [Header("Mobile Input")]
    public GameObject cFreak;

    #region Gameplay private fields

    /// <summary>
    /// The car of whoever shoots this turn in contest modes, used with activeAdditControls by
    /// BeginTurn; match mode leaves both unset.
    /// </summary>
    public GameObject activeCar;
    private AdditionalControls activeAdditControls;

    private GameObject mainCam;
    private Transform startPosP1;
    private Transform startPosP2;
    private Transform startPosBall;

    // Current points
    private int p1Points;
    private int p2Points;

    /// <summary>
    /// Seconds elapsed. In a match it counts up to 120 and is resumed from GameGlobalsSoccer after
    /// each reload; in a contest turn it counts up to 20.
    /// </summary>
    private int currentTime;
    private int min;
    private int sec;

    private Camera[] cams;

    private GameObject mobileInput;
	#endregion

    #region Triple Contest Fields

    [Space]
    [Header("TRIPLE CONTEST")]
    public int currentTriplePoint;

    public int currentTriggerPoint;

    private int carModelSelectedNumberPlayer2;
    private int teamSelectedNumberPlayer2;

    /// <summary>
    /// Set by any goal event and cleared when a turn begins or times out; EndTurn and PreGoalExit
    /// read it.
    /// </summary>
    private bool scored;
	#endregion

    void Awake ()
    {
        instance = this;

        // These lookups happen in Awake because OnEnable, which Unity calls after Awake on the
        // same object, hides mainCam straight away.
        mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
        startPosP1 = GameObject.FindGameObjectWithTag ("StartPosP1").transform;
        startPosP2 = GameObject.FindGameObjectWithTag ("StartPosP2").transform;
        startPosBall = GameObject.FindGameObjectWithTag ("StartPosBall").transform;
        goalP1 = GameObject.FindGameObjectWithTag ("GoalP1");
        goalP2 = GameObject.FindGameObjectWithTag ("GoalP2");
    }

    void Start ()
    {
        // Start runs after OnEnable, so gameType here is the mode OnEnable already read from
        // GameGlobalsSoccer.
        if(gameType != 0) {
            PlayerPrefs.SetInt("IsTripleContestRunning", 1);
        }
    }

    void OnEnable ()
    {
        // Looked up on every enable, because EndMatch and EndTripleContest hide this object.
        mobileInput = GameObject.Find("MobileInputNBA");

        // Each removal before its add keeps a re-enable from adding a second handler.
        EventManager.OnPreGoalEvent -= PreGoal;
        EventManager.OnPreGoalEvent += PreGoal;
        EventManager.OnGoalEvent -= Goal;
        EventManager.OnGoalEvent += Goal;

        mainCam.SetActive(false);

        gameType = GameGlobalsSoccer.gameTypeNumber;

        if (gameType == 0) {
            print ("Match");
            SetAIAccuracy ();

            // A nonzero saved time means the scene was reloaded after a goal, so the ball type, AI
            // car and scores from the earlier load are kept.
            currentTime = GameGlobalsSoccer.currentTime;

            if (currentTime == 0) {
                // The integer Random.Range excludes its upper bound, so this picks ball type 0, 1
                // or 2; the single player contest below picks 0 to 3.
                ballTypeNumber = Random.Range(0, 3);
                GameGlobalsSoccer.ballTypeNumber = ballTypeNumber;

                SelectedCarPlayer2 ();

                GameGlobalsSoccer.p1Points = 0;
                GameGlobalsSoccer.p2Points = 0;
            }

            playerCar.SetActive(true);
            player2Car.SetActive(true);
        } else if (gameType == 1) {
            // -1 marks the first turn of a new contest; later turns keep the ball and the results
            // already saved.
            if(GameGlobalsSoccer.currentFreeKickPoint == -1) {
                ballTypeNumber = Random.Range(0, 4);
                GameGlobalsSoccer.ballTypeNumber = ballTypeNumber;

                // Clears the results but leaves the point at -1: RampsManager.NextRamp moves it to 0.
                GameGlobalsSoccer.BeginFreeKickGame();
                GameGlobalsSoccer.currentFreeKickPoint = -1;
            }

            print("Triple 1 Player");
            playerCar.SetActive(true);
            activeCar = playerCar;
            activeAdditControls = playerAdditControls;
        } else if (gameType == 2) {
            print("Triple 2 Players");

            if(GameGlobalsSoccer.currentFreeKickPoint == -1) {
                ballTypeNumber = Random.Range(0, 3);
                GameGlobalsSoccer.ballTypeNumber = ballTypeNumber;

                GameGlobalsSoccer.BeginFreeKickGame();
                GameGlobalsSoccer.currentFreeKickPoint = -1;

                SelectedCarPlayer2 ();

                GameGlobalsSoccer.p1Points = 0;
                GameGlobalsSoccer.p2Points = 0;
            }

            // The saved turn flag, not GameGlobalsSoccer.isPlayerOneTurn, decides whose car is active; 0
            // is player one.
            if (PlayerPrefs.GetInt ("IsPlayerOneTurn", 0) == 0) {
                print ("Player 1 Turn");
                playerCar.SetActive (true);
                player2Car.SetActive (false);

                activeCar = playerCar;
                activeAdditControls = playerAdditControls;
            } else {
                print ("Player 2 Turn");
                playerCar.SetActive (false);
                player2Car.SetActive (true);

                activeCar = player2Car;
                activeAdditControls = player2AdditControls;
            }
        }

        StartCoroutine(Init());
    }

    /// <summary>
    /// Recomputes AI accuracy only when the saved win count is a multiple of ten; otherwise it
    /// reuses the saved value, which is 0 if none was saved. The value is 30 plus wins / 10, capped
    /// at 40. For example, 0 wins gives 30, 20 wins gives 32, and 100 or more wins gives 40.
    /// </summary>
    private void SetAIAccuracy()
    {
        int matchsWon = PlayerPrefs.GetInt("MatchsWon", 0);

        bool changeAccuracy = matchsWon % 10 == 0;

        if(changeAccuracy)
        {
            int level = matchsWon / 10;

            aiAccuracy = (30 + level) > 40 ? 40 : (30 + level);

            PlayerPrefs.SetInt("CurrentAIAccuracy", aiAccuracy);
        }
        else
        {
            aiAccuracy = PlayerPrefs.GetInt("CurrentAIAccuracy", 0);
        }
    }

    /// <summary>
    /// In a match the AI skin is random but moved to the first skin of the next team if its team
    /// equals player one's (4 wraps to 0; 5 is used when no skin is chosen). In two player mode one
    /// of five teams is picked and its skin is taken at index team*2, so skins needs at least 9
    /// entries.
    /// </summary>
    private void SelectedCarPlayer2() {
        int rndSkin = 0;
        int carModelIndex = 0;
        int skinIndex = 0;

        if(gameType == 0) {
            rndSkin = Random.Range(0, GameManager.skins.Count);
            carModelIndex = GameManager.skins[rndSkin].car.index;
            skinIndex = GameManager.skins[rndSkin].index;

            int skinPlayer1 = 0;

            if(GameManager.GetSelectedSkin() == null) {
                skinPlayer1 = 5;
            } else {
                skinPlayer1 = GameManager.GetSelectedSkin().index;
            }


            if(skinIndex == skinPlayer1) {
                skinIndex = skinIndex == 4 ? 0 : skinIndex + 1;
                rndSkin = GameManager.skins.FindIndex(skin => skin.index == skinIndex);
            }
        } else if(gameType == 2) {
            rndSkin = Random.Range(0, 5);
            carModelIndex = 2;
            skinIndex = rndSkin;
            rndSkin = rndSkin * 2;
        }

        GameManager.currentIASkin = GameManager.skins[rndSkin];

        // The car model saved here is what WinnerCar shows. The team index is what WinnerTeam
        // shows and what EndMatch uses for the team achievement.
        GameGlobalsSoccer.carModelSelectedNumberPlayer2 = carModelIndex;
        GameGlobalsSoccer.teamSelectedNumberPlayer2 = skinIndex;

        print ("RndSkin: " + rndSkin);
    }
	
    /// <summary>
    /// Polls once per frame until BallSelector exists and has an active ball. It then polls until
    /// the cars this mode uses are up: both cars in a match, player one's in single player, and in
    /// two player mode the current shooter's, chosen by the saved turn flag.
    /// </summary>
    IEnumerator Init ()
    {
        while (BallSelector.instance == null) {
            yield return new WaitForEndOfFrame ();
        }

        while (BallSelector.instance.ActiveBall () == null) {
            yield return new WaitForEndOfFrame ();
        }

        ball = BallSelector.instance.ActiveBall ();
        ball.SetActive (true);

        if (gameType == 0) {
            while (!isPlayerCarUp) {
                yield return new WaitForEndOfFrame ();
            }

            while (!isPlayer2CarUp) {
                yield return new WaitForEndOfFrame ();
            }
        }

        if (gameType == 1) {
            while (!isPlayerCarUp) {
                yield return new WaitForEndOfFrame ();
            }
        }

        if (gameType == 2) {
            if (PlayerPrefs.GetInt ("IsPlayerOneTurn", 0) == 1) {
                while (!isPlayer2CarUp) {
                    yield return new WaitForEndOfFrame ();
                }
            } else {
                while (!isPlayerCarUp) {
                    yield return new WaitForEndOfFrame ();
                }  
            }
        }

        GameState ();
    }

    private void GameState ()
    {
        // A match sets the logos, resumes points and clock from GameGlobalsSoccer and starts the
        // countdown. In a contest, player one's turn moves to the next ramp, while player two's
        // turn stays on the current one, so both players shoot from the same ramp.
        if (gameType == 0) {
            if(GameManager.GetSelectedSkin() != null) {
                p1Logo.sprite = GameManager.GetSelectedSkin().logo;
            }

            p2Logo.sprite = GameManager.currentIASkin.logo;

            p1Points = GameGlobalsSoccer.p1Points;
            p2Points = GameGlobalsSoccer.p2Points;
            currentTime = GameGlobalsSoccer.currentTime;

            // Remaining time as minutes and seconds; for example, 45 seconds elapsed leaves 75,
            // shown as 1:15.
            min = (120 - currentTime) / 60;
            sec = (120 - currentTime) - (min * 60);

            matchTime.text = string.Format ("{0:0}:{1:00}", min, sec);
            p1PointsLabel.text = p1Points.ToString ();
            p2PointsLabel.text = p2Points.ToString ();

            StartCoroutine (Countdown ());
            return;
        } else {
            if (PlayerPrefs.GetInt ("IsPlayerOneTurn", 0) == 0) {
                print ("Player 1 turn");
                RampsManager.instance.NextRamp ();
            } else {
                print ("Player 2 turn");
                RampsManager.instance.CurrentRamp ();
            }
        }
    }

    void OnDisable ()
    {
        EventManager.OnPreGoalEvent -= PreGoal;
        EventManager.OnGoalEvent -= Goal;
    }

    /// <summary>
    /// Shows 5 down to 0, one number a second, so play starts six seconds after this begins. It
    /// then hides the countdown's parent and shows the score panel.
    /// </summary>
    IEnumerator Countdown ()
    {
        int currentStartTime = 0;
        timeToStart.GetComponent<DOTweenAnimation> ().DOPlay ();

        while (currentStartTime < 6) {
            timeToStart.text = (5 - currentStartTime).ToString ();
            yield return new WaitForSeconds (1);
            currentStartTime++;
        }

        timeToStart.transform.parent.gameObject.SetActive (false);

        scorePanel.SetActive (true);

        BeginMatch ();
    }

    /// <summary>
    /// Enables player one's car, starts the AI car and the ball, then starts the match clock.
    /// </summary>
    void BeginMatch ()
    {
        playerAdditControls.EnablePhysicsAndControls ();

        player2Car.GetComponentInChildren<CarAI> ().BeginGame ();

        BallSelector.instance.Activate ();

        StartCoroutine (MatchTime ());
    }

    /// <summary>
    /// Ticks once a second while currentTime runs from its resumed value to 120, showing 2:00 down
    /// to 0:00. The timer animation plays once at 0:10, and the text stays red from 0:10 on. When
    /// time is up, the match ends only after the ball is grounded.
    /// </summary>
    IEnumerator MatchTime ()
    {
        while (currentTime < 121) {
            this.min = (120 - currentTime) / 60;
            this.sec = (120 - currentTime) - (this.min * 60);

            if (sec < 0) {
                sec = 0;
                currentTime = 120;
            }

            if (this.min == 0 && this.sec == 10) {
                this.matchTime.gameObject.GetComponent<DOTweenAnimation> ().DOPlay ();
            }

            if (this.min == 0 && this.sec < 11) {
                this.matchTime.color = Color.red;
            }

            matchTime.text = string.Format ("{0:0}:{1:00}", min, sec);
            yield return new WaitForSeconds (1);

            currentTime++;
        }

        while (!ball.GetComponent<Ball>().isGrounded) {
            yield return new WaitForEndOfFrame();
        }

        EndMatch ();
    }

    /// <summary>
    /// Every goal event marks scored, but only a match counts points here; the contest modes use
    /// the flag in EndTurn and PreGoalExit.
    /// </summary>
    void Goal (string canasta)
    {
        string goaler = string.Empty;
        int fxPlayer = 0;

        scored = true;

        if (gameType > 0) {
            return;
        }

        goaler = BallSelector.instance.Goaler ();

        // A ball in GoalP1 counts for player two and a ball in GoalP2 counts for player one,
        // whether the goaler is CarAI or Player. Any other goaler name gives no point and leaves
        // fxPlayer at 0, so ShowFX turns off both goal effects.
        if (canasta.CompareTo ("GoalP1") == 0 && goaler.CompareTo ("CarAI") == 0) {
            p2Points++;
            fxPlayer = 2;
        } else if (canasta.CompareTo ("GoalP2") == 0 && goaler.CompareTo ("Player") == 0) {
            p1Points++;
            fxPlayer = 1;
        } else if (canasta.CompareTo ("GoalP1") == 0 && goaler.CompareTo ("Player") == 0) {
            p2Points++;
            fxPlayer = 2;
        } else if (canasta.CompareTo ("GoalP2") == 0 && goaler.CompareTo ("CarAI") == 0) {
            p1Points++;
            fxPlayer = 1;
        }

        // Points and clock are saved before the reload five seconds later, which is how OnEnable
        // and GameState resume the match.
        GameGlobalsSoccer.p1Points = this.p1Points;
        GameGlobalsSoccer.p2Points = this.p2Points;
        GameGlobalsSoccer.currentTime = this.currentTime;

        p1PointsLabel.text = p1Points.ToString();
        p2PointsLabel.text = p2Points.ToString ();

        if (gameType == 0) {
            ResetObjects ();
            ShowFX (fxPlayer);
            Invoke ("ReloadScene", 5);
        }
    }

    /// <summary>
    /// Turns off rotation correction on every vehicleController in the scene, then pushes each one
    /// away from the scoring side's explosion point with force 600000 over radius 300. Goal one's
    /// point is used for fxPlayer 1 and goal two's otherwise. Only the matching goal effect is
    /// shown.
    /// </summary>
    private void ShowFX(int fxPlayer) {
        Vector3 explosionPoint = fxPlayer == 1 ? goalP1ExplosionPoint.position : goalP2ExplosionPoint.position;

        vcList = FindObjectsOfType<vehicleController> ();
        foreach (vehicleController vc in vcList) {
            vc.autoCorrectRot = false;
            vc.rbody.AddExplosionForce(600000, explosionPoint, 300);
        }

        goalFxP1.SetActive (fxPlayer == 1);
        goalFxP2.SetActive (fxPlayer == 2);
    }

    /// <summary>
    /// Match and single player reset player one's controls; the match also resets the AI car, and
    /// two player mode resets only player two's controls. The ball is reset in every mode.
    /// </summary>
    private void ResetObjects ()
    {
        if (gameType != 2) {
            playerAdditControls.Reset ();
        }
        
        if (gameType == 0) {
            player2Car.GetComponentInChildren<CarAI> ().Reset ();
        }

        if (gameType == 2) {
            player2AdditControls.Reset ();
        }

        BallSelector.instance.Reset ();
    }

    /// <summary>
    /// Reports the result, clears the saved clock so the next load starts a new match, hides both
    /// cars and shows the winner's car.
    /// </summary>
    private void EndMatch ()
    {
        EventManager.instance.OnMatchEndedTriggerEvent (p1Points, p2Points);

        ResetObjects ();

        GameGlobalsSoccer.currentTime = 0;
		
        playerCar.SetActive (false);
        player2Car.SetActive (false);

        winnerCarObject.ShowWinnerCar ();

        // Every camera is found and turned off, goal cameras included, before only mainCam is
        // turned back on.
        cams = FindObjectsOfType<Camera> ();

        foreach (Camera c in cams) {
            c.gameObject.SetActive (false);
        }

        mainCam.SetActive (true);

        scorePanel.SetActive (false);

        mobileInput.SetActive(false);
        cFreak.SetActive(false);

        // A win raises the saved count that SetAIAccuracy reads, so each tenth win changes the AI
        // accuracy at the next match start.
        int matchsWon = PlayerPrefs.GetInt("MatchsWon", 0);
        matchsWon = p1Points > p2Points ? matchsWon + 1 : matchsWon;
        PlayerPrefs.SetInt("MatchsWon", matchsWon);

        GameManager.EndAllStarGame(p1Points, p2Points);

        Invoke("ShowAd", 2);

        if(p1Points > p2Points) {
            string achievement = string.Empty;

            // Each team's achievement is reported only on the first win against it, tracked by a
            // key such as Team3Beaten for team 3.
            if(PlayerPrefs.GetInt("Team" + GameGlobalsSoccer.teamSelectedNumberPlayer2.ToString() + "Beaten", 0) == 0) {
                switch(GameGlobalsSoccer.teamSelectedNumberPlayer2) {
                    case 0:
                        achievement = "ACHIEVEMENT_ID_TEAM_0";
                        break;
                    case 1:
                        achievement = "ACHIEVEMENT_ID_TEAM_1";
                        break;
                    case 2:
                        achievement = "ACHIEVEMENT_ID_TEAM_2";
                        break;
                    case 3:
                        achievement = "ACHIEVEMENT_ID_TEAM_3";
                        break;
                    case 4:
                        achievement = "ACHIEVEMENT_ID_TEAM_4";
                        break;
                }

                GameServicesManager.instance.ReportAchievement(achievement);
                PlayerPrefs.SetInt("Team" + GameGlobalsSoccer.teamSelectedNumberPlayer2.ToString() + "Beaten", 1);
            }
        }

        // Player one's points go to the leaderboard after every match, won or lost.
        GameServicesManager.instance.SubmitScore("LEADERBOARD_ID", p1Points);
    }

    /// <summary>
    /// Starts a contest turn: places the ball, enables the current shooter's car, clears scored and
    /// starts the turn clock.
    /// </summary>
    public void BeginTurn ()
    {
        BallSelector.instance.SetBallPosition();

        print ("IsPlayerOneTurn: " + GameGlobalsSoccer.isPlayerOneTurn);

        activeAdditControls.EnablePhysicsAndControls ();

        scored = false;

        StartCoroutine (TurnTime ());
    }

    /// <summary>
    /// Counts currentTime up to 20, showing 00:20 down to 00:00 once a second. The animation plays
    /// and the text turns red at 00:10. Reaching the end times the turn out and restores the text's
    /// colour.
    /// </summary>
    IEnumerator TurnTime ()
    {
        while (currentTime < 21) {
            this.min = (20 - currentTime) / 60;
            this.sec = (20 - currentTime) - (this.min * 60);

            if (this.min == 0 && this.sec == 10) {
                UIManager.instance.timeToEnd.gameObject.GetComponent<DOTweenAnimation> ().DOPlay ();
                UIManager.instance.timeToEnd.color = Color.red;
            }

            UIManager.instance.timeToEnd.text = string.Format ("{0:00}:{1:00}", min, sec);
            yield return new WaitForSeconds (1);

            currentTime++;
        }

        TimeOutTurn ();
        UIManager.instance.timeToEnd.gameObject.GetComponent<DOTweenAnimation> ().DOKill ();
        UIManager.instance.timeToEnd.color = Color.white;
    }

    /// <summary>
    /// StopAllCoroutines ends TurnTime before it reaches the time-out. The clock is zeroed, and the
    /// turn then waits for the ball to land.
    /// </summary>
    public void ReleaseBall ()
    {
        BallSelector.instance.Activate ();

        StopAllCoroutines ();
        UIManager.instance.timeToEnd.gameObject.GetComponent<DOTweenAnimation> ().DOKill ();
        UIManager.instance.timeToEnd.color = Color.white;
        
        currentTime = 0;
        StartCoroutine (WaitForResult ());
    }

    public void BallTouchTheGround()
    {
        isBallOnAir = false;
    }

    /// <summary>
    /// Waits frame by frame until BallTouchTheGround clears isBallOnAir, so a goal event that
    /// arrives before the landing is already in scored.
    /// </summary>
    IEnumerator WaitForResult ()
    {
        while (isBallOnAir) {
            yield return new WaitForEndOfFrame ();
        }

        GameGlobalsSoccer.PlayerResult (scored);
        EndTurn ();
    }

    /// <summary>
    /// A time-out counts as a miss, and the Time Out text shows for two seconds before EndTurn
    /// runs.
    /// </summary>
    void TimeOutTurn ()
    {
        UIManager.instance.timeToEnd.text = "Time Out!!!";
        scored = false;
        Invoke ("EndTurn", 2);
    }

    void EndTurn ()
    {
        // A release just after a time-out leaves both the result watcher and the pending time-out;
        // whichever ends the turn first stops the other.
        StopAllCoroutines ();
        CancelInvoke ("EndTurn");
        BallSelector.instance.Reset();

        // A scored shot reuses goal two's explosion and effect; a miss raises the failed-goal
        // event with goalP1.
        if (scored) {
            ShowFX (2);
            UIManager.instance.timeToEnd.text = "You Scored!!!";
        } else {
            UIManager.instance.timeToEnd.text = "Failed!!!";
            EventManager.instance.OnGoalFailedTriggerEvent ("goalP1");
        }

        // EndTurn works on a local copy of the global point and saves its advanced value to
        // PlayerPrefs.
        currentTriplePoint = GameGlobalsSoccer.currentFreeKickPoint;

        // In two player mode, a saved flag of 1 means player two just shot: the result fills
        // player two's slot, the point advances and the turn passes back to player one. Player
        // one's shot fills player one's slot and passes to player two without advancing, so both
        // players shoot at each point. Single player records the result and advances on every
        // turn.
        if (gameType == 2) {
            if (PlayerPrefs.GetInt("IsPlayerOneTurn") == 1) {
                GameGlobalsSoccer.freeKickContestPlayer2 [currentTriplePoint] = scored;

                currentTriplePoint++;

                print ("Next turn #" + currentTriplePoint);

                PlayerPrefs.SetInt ("IsPlayerOneTurn", 0);
                GameGlobalsSoccer.isPlayerOneTurn = true;
            } else {
                if (currentTriplePoint < 3) {
                    GameGlobalsSoccer.freeKickContestPlayer1 [currentTriplePoint] = scored;

                    PlayerPrefs.SetInt ("IsPlayerOneTurn", 1);
                    GameGlobalsSoccer.isPlayerOneTurn = false;
                }
            }
        } else if (gameType == 1) {
            print ("CurrentTriplePoint: " + currentTriplePoint);

            GameGlobalsSoccer.freeKickContestPlayer1 [currentTriplePoint] = scored;

            PlayerPrefs.SetInt ("IsPlayerOneTurn", 0);
            currentTriplePoint++;
        }

        PlayerPrefs.SetInt ("CurrentTriplePoint", currentTriplePoint);

        UIManager.instance.UpdateScores ();

        // Past point 2, every slot holds a result. The totals count the true slots, so player one
        // results of true, false, true give 2 points.
        if (currentTriplePoint > 2) {
            for (int i = 0; i < 3; i++) {
                p1Points = GameGlobalsSoccer.freeKickContestPlayer1 [i] ? p1Points + 1 : p1Points;

                if (gameType == 2) {
                    p2Points = GameGlobalsSoccer.freeKickContestPlayer2 [i] ? p2Points + 1 : p2Points;
                }
            }

            GameGlobalsSoccer.p1Points = p1Points;
            GameGlobalsSoccer.p2Points = p2Points;
            Invoke ("EndTripleContest", 5);
        } else {
            // Otherwise the turn clock is cleared and the scene reloads for the next shot.
            GameGlobalsSoccer.currentTime = 0;

            Invoke ("ReloadScene", 5);
        }
    }

    /// <summary>
    /// Ends a contest much as EndMatch does, also hiding the ramps. It sets the free kick point
    /// back to -1 so the next load begins a new contest. Unlike EndMatch, it leaves the saved win
    /// count and the team achievements alone.
    /// </summary>
    private void EndTripleContest ()
    {
        print ("Juego terminado.");
        EventManager.instance.OnMatchEndedTriggerEvent (p1Points, p2Points);
        RampsManager.instance.DisableAll ();

        ResetObjects ();

        playerCar.SetActive (false);
        player2Car.SetActive (false);

        winnerCarObject.ShowWinnerCar ();

        cams = FindObjectsOfType<Camera> ();

        foreach (Camera c in cams) {
            c.gameObject.SetActive (false);
        }

        mainCam.SetActive (true);

        scorePanel.SetActive (false);

        mobileInput.SetActive(false);
        cFreak.SetActive(false);

        GameGlobalsSoccer.currentFreeKickPoint = -1;

        Invoke("ShowAd", 2);

        GameServicesManager.instance.SubmitScore("LEADERBOARD_ID", p1Points);
    }

    private void ReturnToOptionsScene ()
    {
        SceneManager.LoadScene ("MainMenu");
    }

    /// <summary>
    /// Turns on the goal camera that the event tag names: PreGoal for goal one's camera and
    /// PreGoalP2 for goal two's. Any other tag turns both off.
    /// </summary>
    void PreGoal (string camPlayer)
    {
        goalCameraP1.SetActive (camPlayer == "PreGoal");
        goalCameraP2.SetActive (camPlayer == "PreGoalP2");
    }

    /// <summary>
    /// Once a goal is scored, the goal camera stays on.
    /// </summary>
    public void PreGoalExit ()
    {
        if (scored) {
            return;
        }

        goalCameraP1.SetActive (false);
        goalCameraP2.SetActive (false);
    }

    public void ReloadScene ()
    {
        SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
    }

    /// <summary>
    /// Runs by Invoke two seconds after a match or contest ends.
    /// </summary>
    private void ShowAd()
    {
        Adman.instance.ShowInterstitial();
    }
}
