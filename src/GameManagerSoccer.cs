/*
 * Runs a soccer scene in one of three modes picked by GameGlobalsSoccer.gameTypeNumber: a timed
 * match against AI cars, a one-player free-kick contest or a two-player one. OnEnable activates
 * the cars the mode needs, then the Init coroutine waits for the ball and those cars before
 * GameState starts the countdown or hides the ball for a kick. Scores, time and contest progress
 * live in GameGlobalsSoccer static fields and PlayerPrefs, so they survive the scene reloads
 * between kicks. Goal and PreGoal events drive scoring and cameras, and EndTurn or MatchTime end
 * play and pass the totals to GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Being static, these fields keep their values when a scene is reloaded, which is how match time,
/// scores and the free-kick position carry from one load to the next.
/// </summary>
public static class GameGlobalsSoccer {
	public static float jumpForce = 100000f;
	public static int maxJumps = 2;
	public static int massValue = 10;
	public static int gameTypeNumber = 0;
	public static int p1Points = 0;
	public static int p2Points = 0;
	public static int carModelSelectedNumber = 0;
	public static int teamSelectedNumber = 0;
	public static int ballTypeNumber = 0;
	public static int aiAccuracy = 40;
	public static int currentTime = 0;
	public static int controlType;	
	public static bool isTripleContestRunning = false;
	/// <summary>
	/// -1 means no free-kick contest is running; BeginFreeKickGame sets it to 0, EndTurn advances
	/// it, and the contest is over once it passes 2.
	/// </summary>
	public static int currentFreeKickPoint = -1;
	public static Vector3 currentPositionFreeKick = Vector3.zero;
	public static bool withWall = false;
	public static bool withGoalkeeper = false;
	public static int currentDistance = 0;
	public static int currentTriggerPoint = -1;
	public static bool isPlayerOneTurn = true;
	public static int carModelSelectedNumberPlayer2 = 0;
	public static int teamSelectedNumberPlayer2 = 0;
	
	/// <summary>
	/// One entry per free-kick point, three in all, recording whether that player scored at that
	/// point.
	/// </summary>
	public static bool[] freeKickContestPlayer1 = new bool[3];
	public static bool[] freeKickContestPlayer2 = new bool[3];
	
	public static void BeginFreeKickGame() {
		for (int i = 0; i < 3; i++) {
			freeKickContestPlayer1[i] = false;
			freeKickContestPlayer2[i] = false;
		}
		currentFreeKickPoint = 0;
	}
	
	/// <summary>
	/// Writes the result at the current point for the player isPlayerOneTurn names;
	/// currentFreeKickPoint must be 0 to 2 here, so BeginFreeKickGame has to have run first.
	/// </summary>
	public static void PlayerResult(bool scored) {
		if (isPlayerOneTurn) {
			freeKickContestPlayer1[currentFreeKickPoint] = scored;	
		} else {
			freeKickContestPlayer2[currentFreeKickPoint] = scored;
		}
	}
	
	public static void NextPoint() {
		currentFreeKickPoint ++;
	}
	
	public static void EndFreeKickGame() {
		
	}
}

public class GameManagerSoccer : MonoBehaviour {
	public static GameManagerSoccer instance;
	public int gameType; //0 Match, 1 Freekick, 2 Freekick 2Players
	
	[SerializeField]
	private int carModelSelectedNumber, teamSelectedNumber, ballTypeNumber;
	
	#region Common
	[Space(10),Header("Common")]
	public GameObject cpuCar;
	public AdditionalControls cpuCarAdditControls;
	public GameObject cpuCar2;
	public AdditionalControls cpuCar2AdditControls;
	public GameObject playerCar;
	public AdditionalControls playerAdditControls;
	public GameObject playerCar2;
	public AdditionalControls playerCar2AdditControls;
	
	public GameObject ballGo;
	public Ball ballObject;
	public GameObject goalP1, goalP2;
	
	public bool startToMove;
	/// <summary>
	/// Readiness flags that Init polls before play begins; which of them it waits on depends on the
	/// game type.
	/// </summary>
	public bool isPlayerCarUp, isPlayerCar2Up, isCpuCarUp, isCpuCar2Up;
	#endregion
	
	#region FX
	[Space(10),Header("Goal FX and Cameras")]
	public GameObject goalFxP1, goalFxP2, preGoalCamera, goalCameraP1, goalCameraP2;
	public Transform goalP1ExplosionPoint, goalP2ExplosionPoint;
	/// <summary>
	/// Filled in BeginMatch; ShowFX pushes every car in it with an explosion force.
	/// </summary>
	public vehicleController[] vcList;
	#endregion
	
	#region Score and Time
	[Header("Score and Time Panel")]	
	public Text timeToStart;
	public GameObject scorePanel;
	public Text matchTime;
	public GameObject endGamePanel;
	public Text p1PointsLabel, p2PointsLabel;
	public Image p1Logo, p2Logo;
	public WinnerCar winnerCarObject;
	public int currentDistance;
	#endregion
	
	#region Input
	[Header("Mobile Input")]
	public GameObject cFreak;
	#endregion
	
	private int carModelSelectedNumberPlayer2, teamSelectedNumberPlayer2;
	
	public GameObject activeCar;
	[SerializeField]
	private AdditionalControls activeAdditControls;
	
	private GameObject mainCam;
	private Camera[] cams;
	private Transform startPosP1, startPosP2, startPosBall;
	private GameObject mobileInput;
	public int aiAccuracy = 40;
	private bool isBallOnAir = true;
	
	private int p1Points, p2Points, currentTime;
	private int min, sec;
	private bool scored;
	
	/// <summary>
	/// Sets the singleton that other scripts reach through instance and looks up tagged scene
	/// objects; a missing tag gives a null object, and reading its transform then throws.
	/// </summary>
	private void Awake() {
		instance = this;
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		startPosP1 = GameObject.FindGameObjectWithTag ("StartPosP1").transform;
		startPosP2 = GameObject.FindGameObjectWithTag ("StartPosP2").transform;
		startPosBall = GameObject.FindGameObjectWithTag ("StartPosBall").transform;
		goalP1 = GameObject.FindGameObjectWithTag ("GoalP1");
		goalP2 = GameObject.FindGameObjectWithTag ("GoalP2");
	}
	
	private void OnEnable() {
		mobileInput = GameObject.Find ("MobileInputSoccer");
		// Removing before adding keeps one subscription per handler if OnEnable runs again.
		EventManager.OnGoalEvent -= Goal;
		EventManager.OnGoalEvent += Goal;
		EventManager.OnPreGoalEvent -= PreGoal;
		EventManager.OnPreGoalEvent += PreGoal;
		
		mainCam.SetActive (false);
				
		// gameType must be set before the Init methods run, because SelectedCarPlayer2 and the
		// Init coroutine branch on it.
		gameType = GameGlobalsSoccer.gameTypeNumber;
		
		if (gameType == 0) {
			InitMatch ();
		} else if (gameType == 1) {
			InitFreeKickOnePlayer();
		} else if (gameType == 2) {
			InitFreeKickTwoPlayers();
		} 
		
		// cFreak is the input object ControlsManager picked for the saved control type.
		cFreak.SetActive (true);
		
		StartCoroutine (Init());
	}
	
	private void InitMatch() {
		print ("Match");
		SetAIAccuracy();
		// A stored time of 0 marks a fresh match: only then are the ball type, the opponent and
		// both scores chosen anew; otherwise the values kept from before the reload are reused.
		currentTime = GameGlobalsSoccer.currentTime;
		if (currentTime == 0) {
			ballTypeNumber = Random.Range(0, 3);
			GameGlobalsSoccer.ballTypeNumber = ballTypeNumber;			
			SelectedCarPlayer2();
			GameGlobalsSoccer.p1Points = 0;
			GameGlobalsSoccer.p2Points = 0;
		}
		
		playerCar.SetActive (true);
		playerCar2.SetActive (true);
		cpuCar.SetActive (true);
		cpuCar2.SetActive (true);
	}
	
	private void InitFreeKickOnePlayer() {		
			print ("Free Kick Contest 1 Player");
			playerCar.SetActive (true);
			
			activeCar = playerCar;
			activeAdditControls = playerAdditControls;
		
			// -1 marks a new contest, so only then is a ball type picked and the shot record
			// cleared; every load still draws a new kick position.
			if (GameGlobalsSoccer.currentFreeKickPoint == -1) {
				ballTypeNumber = Random.Range(0, 3);
				GameGlobalsSoccer.ballTypeNumber = ballTypeNumber;	
				GameGlobalsSoccer.BeginFreeKickGame();
				UIManager.instance.UpdateScores();
			}
			CalculateSpawnPoint();
	}
	
	private void InitFreeKickTwoPlayers() {
		if (GameGlobalsSoccer.currentFreeKickPoint == -1) {
			ballTypeNumber = Random.Range(0, 3);
			GameGlobalsSoccer.ballTypeNumber = ballTypeNumber;
			GameGlobalsSoccer.BeginFreeKickGame();
			SelectedCarPlayer2();
			GameGlobalsSoccer.p1Points = 0;
			GameGlobalsSoccer.p2Points = 0;
			UIManager.instance.UpdateScores();
			// Player 1 kicks first in a new two-player contest.
			PlayerPrefs.SetInt("IsPlayerOneTurn", 0);
		}
		
		// The PlayerPrefs flag, flipped by EndTurn, decides who kicks on this load: 0 is player 1
		// on playerCar and 1 is player 2 on cpuCar. Only player 1's branch draws a new spawn
		// point, so player 2 kicks from the spot player 1 had at the same point.
		if (PlayerPrefs.GetInt("IsPlayerOneTurn", 0) == 0) {
			Debug.Log("Player 1 Turn");
			playerCar.SetActive (true);
			cpuCar.SetActive (false);
			activeCar = playerCar;
			activeAdditControls = playerAdditControls;
			CalculateSpawnPoint();
		} else {
			Debug.Log("Player 2 Turn");
			playerCar.SetActive (false);
			cpuCar.SetActive (true);
			activeCar = cpuCar;
			activeAdditControls = cpuCarAdditControls;
		}
		
		Debug.Log("Current Free Kick Point: " + GameGlobalsSoccer.currentFreeKickPoint);
	}
	
	/// <summary>
	/// With -1 the next scene load starts a fresh contest.
	/// </summary>
	public void ResetFreeKickPoint() {
		GameGlobalsSoccer.currentFreeKickPoint = -1;
	}
	
	private void OnDisable() {
		EventManager.OnGoalEvent -= Goal;
		EventManager.OnPreGoalEvent -= PreGoal;
	}
	
	/// <summary>
	/// Waits frame by frame until BallSelector exists and has an active ball, then until the cars
	/// the mode uses are up: all four in a match, playerCar in the one-player contest, and only the
	/// car whose turn it is in the two-player contest. Only then does GameState run.
	/// </summary>
	IEnumerator Init() {
		while (BallSelector.instance == null) {
			yield return new WaitForEndOfFrame ();
		}
		while (BallSelector.instance.ActiveBall() == null) {
			yield return new WaitForEndOfFrame ();
		}		
						
		ballGo = BallSelector.instance.ActiveBall ();
		ballObject = ballGo.GetComponent<Ball> ();
		
		if (gameType == 0) {
			while (!isPlayerCarUp) {
				yield return new WaitForEndOfFrame();
			}
			
			while (!isPlayerCar2Up) {
				yield return new WaitForEndOfFrame();
			}
			while (!isCpuCarUp) {
				yield return new WaitForEndOfFrame();
			}
			while (!isCpuCar2Up) {
				yield return new WaitForEndOfFrame ();
			}
		} 
		
		if (gameType == 1) {
			while (!isPlayerCarUp) {
				yield return new WaitForEndOfFrame();
			}
		} 
		
		if (gameType == 2) {
			if (PlayerPrefs.GetInt("IsPlayerOneTurn", 0) == 1) { 
				while (!isCpuCarUp) {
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
	
	/// <summary>
	/// In a match, shows both logos and the remaining time, e.g. a stored currentTime of 45 gives
	/// (120-45)/60 = 1 minute and 75-60 = 15 seconds, shown as "1:15", then starts the countdown.
	/// In free-kick modes it only hides the ball until BeginTurn shows it again.
	/// </summary>
	private void GameState() {
		if (gameType == 0) {
			if (GameManager.GetSelectedSkin() != null) {
				p1Logo.sprite = GameManager.GetSelectedSkin().logo;
			} else {
				// Without a selected skin, the logo comes from the skin index saved as
				// LastTeamSelected.
				p1Logo.sprite = GameManager.skins[PlayerPrefs.GetInt ("LastTeamSelected", 0)].logo;
			}
			
			p2Logo.sprite = GameManager.currentIASkin.logo;
			
			p1Points = GameGlobalsSoccer.p1Points;
			p2Points = GameGlobalsSoccer.p2Points;
			
			currentTime = GameGlobalsSoccer.currentTime;
			min = (120 - currentTime) / 60;
			sec = (120 - currentTime) - min * 60;			
			matchTime.text =  string.Format("{0:0}:{1:00}", min, sec);
					
			p1PointsLabel.text = p1Points.ToString();
			p2PointsLabel.text = p2Points.ToString();
			
			StartCoroutine (Countdown());
		} else {
			ballGo.SetActive (false);
		}
	}
	
	/// <summary>
	/// On a win count that is a multiple of ten (0, 10, 20 and so on), accuracy becomes 30 plus
	/// wins/10, capped at 40, and is saved; 20 wins give 32 and 110 wins give 40. Other counts
	/// reuse the saved value, or 0 if none was saved.
	/// </summary>
	private void SetAIAccuracy() {
		int matchsWon = PlayerPrefs.GetInt ("MatchsWon", 0);
		bool changeAccuracy = (matchsWon % 10 == 0);
		if (changeAccuracy) {
			int matchWonTen = matchsWon / 10;
			aiAccuracy = (30 + matchWonTen) > 40 ? 40 : (30 + matchWonTen);
			PlayerPrefs.SetInt("CurrentAIAccuracy", aiAccuracy); 
		} else {
			aiAccuracy = PlayerPrefs.GetInt("CurrentAIAccuracy", 0);
		}
	}
	
	/// <summary>
	/// Picks the opponent skin: in a match any skin, with that skin's own car and team; in the
	/// two-player contest a skin from 10 to 14 (the int Range excludes 15) with car 2. Other game
	/// types leave index, car and team at 0.
	/// </summary>
	private void SelectedCarPlayer2() {
		int rndSkin = 0, carNumberPlayerTwo = 0, teamNumberPlayerTwo = 0;
		if (gameType == 0) {
			rndSkin = Random.Range(0, GameManager.skins.Count);
			carNumberPlayerTwo = GameManager.skins[rndSkin].car.index;
			teamNumberPlayerTwo = GameManager.skins[rndSkin].index;			
		} else if (gameType == 2) {
			rndSkin = Random.Range(10, 15);
			carNumberPlayerTwo = 2;
			teamNumberPlayerTwo = GameManager.skins[rndSkin].index;
			print("RndSkin: " + rndSkin);
		}		
		GameManager.currentIASkin = GameManager.skins [rndSkin];
		GameGlobalsSoccer.carModelSelectedNumberPlayer2 = carNumberPlayerTwo;
		GameGlobalsSoccer.teamSelectedNumberPlayer2 = teamNumberPlayerTwo;		
	}
	
	/// <summary>
	/// In free-kick modes this does nothing once the contest has passed its third point.
	/// </summary>
	public void ReloadScene() {
		if (gameType > 0 && GameGlobalsSoccer.currentFreeKickPoint > 2) {
			return;
		}
		
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
	
	/// <summary>
	/// Shows 3, 2, 1 and 0, one per second, so play starts after four seconds.
	/// </summary>
	IEnumerator Countdown() {
		int currentStartTime = 0;
		
		ballGo.SetActive (true);
		while (currentStartTime < 4) {
			timeToStart.text = (3 - currentStartTime).ToString();
			yield return new WaitForSeconds (1.0f);
			currentStartTime++;
		}
		timeToStart.transform.parent.gameObject.SetActive (false);
		scorePanel.SetActive (true);
		BeginMatch ();
	}
	
	/// <summary>
	/// Gives control to the player and starts the three AI cars; vcList is gathered here, after all
	/// cars are active, for the goal explosion.
	/// </summary>
	void BeginMatch() {
		playerAdditControls.EnablePhysicsAndControls();
		playerCar2.GetComponentInChildren<CarAI> ().BeginGame ();
		cpuCar.GetComponentInChildren<CarAI> ().BeginGame ();
		cpuCar2.GetComponentInChildren<CarAI> ().BeginGame ();

		vcList = FindObjectsOfType<vehicleController> ();
		
		BallSelector.instance.Activate ();
		StartCoroutine (MatchTime ());
	}
	
	/// <summary>
	/// Counts currentTime up from its stored value to 120, one step per game second, so a reloaded
	/// match continues where it stopped. The label turns red for the last ten seconds (min 0, sec
	/// 10 down to 0). After 0:00 the match waits for the ball to be grounded before it ends.
	/// </summary>
	IEnumerator MatchTime() {		
		while (currentTime < 121) {
			min = (120 - currentTime) / 60;
			sec = (120 - currentTime) - min * 60;
			
			if (sec < 0) {
				sec = 0;
				currentTime = 120;
			}
			
			if (min == 0 && sec < 11) {
				matchTime.color = Color.red;
			}
			matchTime.text =  string.Format("{0:0}:{1:00}", min, sec);
			yield return new WaitForSeconds (1.0f);
			currentTime ++;
		}
		while (!ballObject.isGrounded) {
			yield return new WaitForEndOfFrame();
		}
		EndMatch ();
	}
	
	private void EndMatch() {		
		EventManager.instance.OnMatchEndedTriggerEvent (p1Points, p2Points);
		ResetObjects ();
		// Clearing the stored time makes the next match start fresh in InitMatch.
		GameGlobalsSoccer.currentTime = 0;
		playerCar.SetActive(false);
		playerCar2.SetActive(false);
		
		cpuCar.SetActive(false);
		cpuCar2.SetActive(false);
		winnerCarObject.ShowWinnerCar();
		// Every camera is switched off, and only the main camera, which OnEnable turned off, comes
		// back for the end screen.
		cams = FindObjectsOfType<Camera> ();
		foreach (Camera cam in cams) {
			cam.gameObject.SetActive (false);
		}		
		
		mainCam.SetActive (true);
		scorePanel.SetActive (false);
		mobileInput.SetActive (false);	
		
		cFreak.SetActive (false);

		// A draw adds to neither count, so MatchsPlayed, rebuilt as won plus lost, leaves draws
		// out.
		int matchsWon = PlayerPrefs.GetInt ("MatchsWon", 0);
		int matchsLost = PlayerPrefs.GetInt ("MatchsLost", 0);

		matchsWon = (p1Points > p2Points) ? matchsWon + 1 : matchsWon;
		matchsLost = (p2Points > p1Points) ? matchsLost + 1 : matchsLost;
		
		PlayerPrefs.SetInt ("MatchsWon", matchsWon);
		PlayerPrefs.SetInt ("MatchsLost", matchsLost);
		PlayerPrefs.SetInt ("MatchsPlayed", matchsWon + matchsLost);

		GameManager.EndAllStarGame(p1Points, p2Points);		
		
		Invoke ("ShowAd", 2.0f);
		
		// The opponent-team achievement is reported only on the first win against that team,
		// tracked by a PlayerPrefs key of the form Team<number>Beaten.
		if (p1Points > p2Points) {
			string achievement = string.Empty;
			if (PlayerPrefs.GetInt ("Team" + GameGlobalsSoccer.teamSelectedNumberPlayer2.ToString () + "Beaten", 0) == 0) {
				switch (GameGlobalsSoccer.teamSelectedNumberPlayer2) {
				case 0:
					achievement = "Code";
					break;
				case 1:
					achievement = "Code";
					break;
				case 2:
					achievement = "Code";
					break;
				case 3:
					achievement = "Code";
					break;
				case 4:
					achievement = "Code";
					break;
				}	
				GameServicesManager.instance.ReportAchievement (achievement);
				PlayerPrefs.SetInt ("Team" + GameGlobalsSoccer.teamSelectedNumberPlayer2.ToString () + "Beaten", 1);
			}
		}
		
		GameServicesManager.instance.SubmitScore ("Code", p1Points);				
	}
	
	public void ReleaseBall() {
		BallSelector.instance.Activate ();
		UIManager.instance.timeToEnd.color = Color.white;
	}
	
	private void ResetObjects() {
	}
	
	public void BallTouchTheGround() {
		isBallOnAir = false;
	}
	
	/// <summary>
	/// Draws a kick spot with integer x from -120 to 120 and z from -150 to -81 (the int Range
	/// excludes the max) at height 5. It stores the spot's distance to goalFxP1 in tens of units,
	/// floored, so a distance of 134.7 gives 13.
	/// </summary>
	private void CalculateSpawnPoint() {
		float x = Random.Range(-120, 121);
		float z = Random.Range(-150, -81);
		
		GameGlobalsSoccer.currentPositionFreeKick = new Vector3(x, 5.0f, z);
		
		currentDistance = Mathf.FloorToInt(Vector3.Distance(GameGlobalsSoccer.currentPositionFreeKick, goalFxP1.transform.position)/10);
		
		GameGlobalsSoccer.currentDistance = currentDistance;
	}
	
	/// <summary>
	/// Starts one kick: places and shows the ball, enables the active car, clears scored and starts
	/// the 40-second clock.
	/// </summary>
	public void BeginTurn() {
		BallSelector.instance.SetBallPosition();
		ballGo.SetActive(true);
		activeAdditControls.EnablePhysicsAndControls ();
		scored = false;
		ReleaseBall ();
		StartCoroutine (TurnTime ());
	}
	
	/// <summary>
	/// Counts down 40 seconds; min is always 0 here, so the label reads 00:40 down to 00:00 and
	/// turns red at 00:10. If the clock runs out, TimeOutTurn ends the turn two seconds later.
	/// </summary>
	IEnumerator TurnTime() {
		currentTime = 0;
		while (currentTime < 41) {
			min = (40 - currentTime) / 60;
			sec = (40 - currentTime) - min * 60;
					
			if (min == 0 && sec == 10) {
				UIManager.instance.timeToEnd.color = Color.red;
			}
			
			UIManager.instance.timeToEnd.text =  string.Format("{0:00}:{1:00}", min, sec);
			// WaitForSeconds counts game time, so the clock slows with the game and stops while it
			// is paused.
			yield return new WaitForSeconds (1.0f);
			currentTime ++;
		}
		TimeOutTurn ();
		UIManager.instance.timeToEnd.color = Color.white;
	}
	
	private void TimeOutTurn() {
		UIManager.instance.timeToEnd.text = "Time Out!!!";
		scored = false;
		Invoke("EndTurn", 2.0f);
	}
	
	/// <summary>
	/// Starts WaitForResult; the turn clock keeps running until EndTurn stops all coroutines.
	/// </summary>
	public void StopTurnTime() {
		StartCoroutine (WaitForResult ());
	}
	
	/// <summary>
	/// Every 0.1 s compares the ball's z offset from goalP2 with the previous sample, and the loop
	/// ends as soon as the offset stops falling or a goal sets scored. A miss fires the fail event
	/// before EndTurn.
	/// </summary>
	IEnumerator WaitForResult() {
		float lastDistance = 0;
		float currentDistance = 0;
		bool isDecreasing = true;
		while (isDecreasing && !scored) {
			lastDistance = ballGo.transform.position.z - goalP2.transform.position.z;
			yield return new WaitForSeconds(0.1f);
			currentDistance = ballGo.transform.position.z - goalP2.transform.position.z;
			isDecreasing = (currentDistance < lastDistance); 
		}
		
		if (!scored) {
			EventManager.instance.LaunchInGameFailEvent("goalP1");
		}			
		
		EndTurn();
	}
	
	private void EndTurn() {
		// Stops the turn timer, the result watcher and a pending time-out so that only one of them
		// ends the turn.
		StopAllCoroutines ();
		CancelInvoke ("EndTurn");
		// scored is set by Goal and cleared by BeginTurn and TimeOutTurn.
		if (scored) {
			ShowFX (1);
			UIManager.instance.timeToEnd.color = Color.white;
			UIManager.instance.timeToEnd.text = "GOAL!!!";
		} else {
			UIManager.instance.timeToEnd.color = Color.red;
			UIManager.instance.timeToEnd.text = "FAILED!!!";
			EventManager.instance.OnGoalFailedTriggerEvent("goalP1");
		}
		GameGlobalsSoccer.PlayerResult (scored);
		UIManager.instance.UpdateScores ();
		
		// In the two-player contest each point has two kicks: after player 1 the flag becomes 1 at
		// the same point, and after player 2 it returns to 0 and the point advances. In the
		// one-player contest each kick advances the point.
		if (gameType == 2) {
			if (PlayerPrefs.GetInt("IsPlayerOneTurn") == 1) {
				PlayerPrefs.SetInt("IsPlayerOneTurn", 0);
				GameGlobalsSoccer.isPlayerOneTurn = true;
				GameGlobalsSoccer.currentFreeKickPoint ++;
			} else {
				PlayerPrefs.SetInt("IsPlayerOneTurn", 1);
				GameGlobalsSoccer.isPlayerOneTurn = false;
			}
		} else if (gameType == 1) {
			PlayerPrefs.SetInt("IsPlayerOneTurn", 0);
			GameGlobalsSoccer.isPlayerOneTurn = true;
			GameGlobalsSoccer.currentFreeKickPoint ++;
		}
		
		// Past point 2 all three points have been played: each player's total counts the true
		// entries (true, false, true gives 2) and the end screen follows in five seconds.
		// Otherwise the scene reloads in five seconds for the next kick.
		if (GameGlobalsSoccer.currentFreeKickPoint > 2) {
			Debug.LogWarning ("Fin de Free Kick Game");
			p1Points = 0;
			p2Points = 0;
			for (int i = 0; i < 3; i++) {
				p1Points += (GameGlobalsSoccer.freeKickContestPlayer1 [i] == true) ? 1 : 0;
				if (gameType == 2) {
					p2Points += (GameGlobalsSoccer.freeKickContestPlayer2 [i] == true) ? 1 : 0;
				}
			}
			Invoke ("EndFreeKickGame", 5.0f);
			GameGlobalsSoccer.p1Points = p1Points;
			GameGlobalsSoccer.p2Points = p2Points;
		} else {
			GameGlobalsSoccer.currentTime = 0;
			Invoke ("ReloadScene", 5.0f);
		}
	}
	
	/// <summary>
	/// Like EndMatch, it swaps every camera for the main one and hands both totals to GameManager.
	/// </summary>
	private void EndFreeKickGame() {
		print ("End Free Kick Game!");
		EventManager.instance.OnMatchEndedTriggerEvent (p1Points, p2Points);
		ResetObjects ();
		playerCar.SetActive(false);
		cpuCar.SetActive(false);
		ballGo.SetActive (false);
		winnerCarObject.ShowWinnerCar();
		cams = FindObjectsOfType<Camera> ();
		foreach (Camera cam in cams) {
			cam.gameObject.SetActive(false);
		}

		mainCam.SetActive (true);
		scorePanel.SetActive (false);
		mobileInput.SetActive (false);
		
		cFreak.SetActive (false);
		
		GameManager.EndFreeKickGame (p1Points, p2Points);
	}
	
	/// <summary>
	/// On the pre-goal event, hides both input objects and switches on the pre-goal camera.
	/// </summary>
	private void PreGoal (string goalPlace) {
		mobileInput.SetActive (false);	
		cFreak.SetActive (false);

		preGoalCamera.SetActive (true);
	}
	
	/// <summary>
	/// Sets scored in every mode, and EndTurn and WaitForResult read it; free-kick modes stop right
	/// after. In a match a ball in GoalP1 credits player 2 and one in GoalP2 credits player 1,
	/// whichever of the four named cars BallSelector reports. Any other scorer name adds no point
	/// and leaves fxPlayer at 0.
	/// </summary>
	private void Goal(string goalPlace) {
		string scorer = string.Empty;
		int fxPlayer = 0;
		scored = true;
		print("GOAL!!!");
		if (gameType > 0) {
			return;
		}
		scorer = BallSelector.instance.Goaler ();
		
		if (goalPlace.CompareTo ("GoalP1") == 0) {
			if (scorer.CompareTo ("CarAI") == 0 || scorer.CompareTo ("CarAI2") == 0) {
				p2Points++;
				fxPlayer = 2;
			} else if (scorer.CompareTo ("Player") == 0 || scorer.CompareTo ("Player2") == 0) {
				p2Points++;
				fxPlayer = 2;
			}
		} else if (goalPlace.CompareTo ("GoalP2") == 0) {
			if (scorer.CompareTo ("Player") == 0 || scorer.CompareTo ("Player2") == 0) {
				p1Points++;
				fxPlayer = 1;
			} else if (scorer.CompareTo ("CarAI") == 0 || scorer.CompareTo ("CarAI2") == 0) {
				p1Points++;
				fxPlayer = 1;
			}
		}
		// Kept in the globals together with the current time, so the values survive a scene load.
		GameGlobalsSoccer.p1Points = p1Points;
		GameGlobalsSoccer.p2Points = p2Points;
		GameGlobalsSoccer.currentTime = currentTime;
		ResetObjects();
		ShowFX(fxPlayer);
	}
	
	/// <summary>
	/// Pushes every car in vcList away from the scoring side's explosion point and shows only that
	/// side's effect and goal camera; fxPlayer 0 hides both and uses the P2 point.
	/// </summary>
	private void ShowFX(int fxPlayer) {
		Vector3 explosionPosition = (fxPlayer == 1) ? goalP1ExplosionPoint.position : goalP2ExplosionPoint.position;
		foreach (vehicleController vc in vcList) {
			vc.autoCorrectRot = false;
			vc.rbody.AddExplosionForce (600000, explosionPosition, 300.0f);
		}
		goalFxP1.SetActive (fxPlayer == 1);
		goalFxP2.SetActive (fxPlayer == 2);
		
		if (gameType > 0) {
			// In free-kick modes the P1 goal camera gets a low depth, so cameras with a higher
			// depth draw over it.
			goalCameraP1.GetComponent<Camera>().depth = -100.0f;
		}
		goalCameraP1.SetActive (fxPlayer == 1);
		goalCameraP2.SetActive (fxPlayer == 2);
	}
	
	private void ShowAd() {
		Adman.instance.ShowInterstitial();
	}
}
