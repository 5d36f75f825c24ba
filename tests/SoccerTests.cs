/*
 * Builds the soccer game's menu and pitch scenes from code and plays matches and free-kick
 * contests in xUnit tests by sending collision and trigger messages to the ball and goals while
 * advancing simulated time. The constructor creates the car and skin catalog, registers Menu and
 * Pitch as builders for the three scene names and opens Menu, so each test starts on the options
 * screen with options and dialog set. Play chooses a game type and presses Play. Pitch then fills
 * gm, ui, end and keeper, which the tests read once the scene has loaded. Kickoff, Touch, Enter
 * and Kick are shared steps that stand for a kickoff, a ball touch, a goal entry and a whole free
 * kick.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Soccer match, free-kick contests and options.</summary>
public class SoccerTests : World
{
	// Three cars of five teams each, as SelectTeamFirstTime lays them out; car 0 and team 0 chosen.
	readonly List<CarInfo> cars = new List<CarInfo>();
	/// <summary>
	/// Fifteen skins in car order: skin c*5+t belongs to car c and team t, so skins[0] is car 0,
	/// team 0, and the match test compares it with player one's logo.
	/// </summary>
	readonly List<SkinInfo> skins = new List<SkinInfo>();
	/// <summary>
	/// CarSelector's carArray is a non-public instance field, so Pitch sets each holder's model
	/// list through this reflection handle.
	/// </summary>
	static readonly FieldInfo CarArray = typeof(CarSelector).GetField("carArray", BindingFlags.NonPublic | BindingFlags.Instance);
	/// <summary>
	/// Menu reassigns these fields each time it builds the menu scene, and Pitch does the same for
	/// the pitch fields on each load, so after a reload they point at the new objects.
	/// </summary>
	OptionsManager options;
	SelectDifficultyFreeKick dialog;
	GameManagerSoccer gm;
	UIManager ui;
	EndPanelSetter end;
	GameObject keeper;

	public SoccerTests() {
		for (int c = 0; c < 3; c++) {
			CarInfo car = ScriptableObject.CreateInstance<CarInfo>();
			car.id = "car" + c;
			car.index = c;
			car.selectedAtStart = c == 0;
			cars.Add(car);
			for (int t = 0; t < 5; t++) {
				SkinInfo skin = ScriptableObject.CreateInstance<SkinInfo>();
				skin.id = "skin" + c + t;
				skin.index = t;
				skin.car = car;
				// skins.Count is zero only for the first skin created, so skin00 is the only one
				// selected at start.
				skin.selectedAtStart = skins.Count == 0;
				// Each skin gets its own logo object, which lets the tests compare logos by
				// reference with Assert.Same.
				skin.logo = Sprite.Create(null, new Rect(), new Vector2());
				skins.Add(skin);
			}
		}
		EngineHost.RegisterScene("Menu", Menu);
		// Both play-scene names build the same pitch, so a match and a free-kick contest differ
		// only by the game type chosen before loading.
		EngineHost.RegisterScene("Game", Pitch);
		EngineHost.RegisterScene("FreeKickContest", Pitch);
		// Opening Menu runs Menu(), which sets options and dialog before any test body runs.
		EngineHost.OpenScene("Menu");
	}

	/// <summary>
	/// Creates the object under an optional parent and deactivates it. Panels and cameras made this
	/// way stay hidden until the game turns them on.
	/// </summary>
	static GameObject Off(string name, GameObject parent = null) {
		GameObject go = Make(name, parent);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Places the object on the pitch axis at depth z: the goals sit at ±200 and everything else at
	/// 0.
	/// </summary>
	static GameObject At(string name, float z, bool on = true) {
		GameObject go = Make(name);
		go.transform.position = new Vector3(0f, 0f, z);
		go.SetActive(on);
		return go;
	}

	static GameObject Cam(string name) {
		GameObject go = Off(name);
		go.AddComponent<Camera>();
		return go;
	}

	/// <summary>
	/// One toggle per free-kick try. Index i turns on when try i+1 scores: in the one-player test
	/// try #2 sets index 1, and in the two-player tests try #1 sets index 0.
	/// </summary>
	static List<Toggle> Points(GameObject p) {
		return new List<Toggle> { In<Toggle>(p), In<Toggle>(p), In<Toggle>(p) };
	}

	/// <summary>
	/// The child is named after the component type, so several children of one parent can share a
	/// name.
	/// </summary>
	static T In<T>(GameObject parent) where T : Component {
		return Make<T>(typeof(T).Name, parent);
	}

	// Scene 0: ads and game services (kept across loads), options screen and dialog.
	void Menu() {
		Make<AdmobManager>("Admob", Make<Adman>("Adman").gameObject);
		Make<GameServicesManager>("GameServices");
		options = Make<OptionsManager>("Options");
		GameObject o = options.gameObject;
		// Play sets gameType.value before pressing Play, which selects the mode of the next loaded
		// scene.
		options.gameType = In<Dropdown>(o);
		options.car = In<Dropdown>(o);
		options.team = In<Dropdown>(o);
		options.ball = In<Dropdown>(o);
		options.massValue = In<Slider>(o);
		options.aiAccuracy = In<Slider>(o);
		options.aiValueLabel = In<Text>(o);
		options.fpsValueLabel = In<Text>(o);
		options.massValueLabel = In<Text>(o);
		dialog = Make<SelectDifficultyFreeKick>("Dialog");
		// The dialog starts inactive. The options test toggles it so that its activation runs with
		// a chosen game type.
		dialog.gameObject.SetActive(false);
		dialog.gameTypeLabel = In<Text>(dialog.gameObject);
		dialog.withWallToggle = In<Toggle>(dialog.gameObject);
		dialog.withGoalkeeperToggle = In<Toggle>(dialog.gameObject);
	}

	// The match and free-kick scene; player one attacks GoalP2 (z -200); the mode wakes the cars.
	void Pitch() {
		Make<EventManager>("EventManager");
		GameManager catalog = Make<GameManager>("GameManager");
		catalog.carsList = cars;
		catalog.skinsList = skins;
		RewardManager rewards = Make<RewardManager>("RewardManager");
		rewards.coinsFactor = 10;
		Make<GoalRewardManager>("GoalReward");
		// Each object is tagged with its own name. Contains also matches PreGoal, so GoalP1,
		// GoalP2 and PreGoal all get a Goal component, and the PreGoal test's trigger reaches the
		// last of these.
		foreach (string t in new[] { "MainCamera", "StartPosP1", "StartPosP2", "StartPosBall", "BallCircle", "Floor", "GoalP1", "GoalP2", "PreGoal" }) {
			GameObject go = At(t, t == "GoalP1" ? 200f : t == "GoalP2" ? -200f : 0f);
			go.tag = t;
			if (t.Contains("Goal")) {
				go.AddComponent<Goal>();
			}
		}
		// This object is found only by name; the PreGoal test expects it to be gone once the
		// pre-goal pan starts.
		Make("MobileInputSoccer");
		// The keeper is kept so the options test can check whether the keeper choice left it
		// active.
		keeper = Make<GoalKeeper>("GoalKeeper").gameObject;
		ui = Make<UIManager>("UIManager");
		GameObject u = ui.gameObject;
		ui.timeToEnd = In<Text>(u);
		// Starts hidden. In free-kick mode it shows before each try with the try number and
		// distance, and BeginTurn hides it.
		ui.panelConfirmTurn = Off("ConfirmTurn", u);
		ui.confirmMessageLabel = In<Text>(ui.panelConfirmTurn);
		ui.distanceLabel = In<Text>(ui.panelConfirmTurn);
		ui.iconWall = Make("Wall", ui.panelConfirmTurn);
		ui.iconGloves = Make("Gloves", ui.panelConfirmTurn);
		ui.panelPlayer1 = Make("P1", u);
		ui.panelPlayer2 = Make("P2", u);
		ui.pointsPlayer1 = Points(ui.panelPlayer1);
		ui.pointsPlayer2 = Points(ui.panelPlayer2);
		ui.otherTurn = Make("OtherTurn", u);
		gm = Make<GameManagerSoccer>("GameManagerSoccer");
		gm.cFreak = Make("ControlFreak");
		// GoalFxP1 sits at the GoalP2 end (-200) and GoalFxP2 at the GoalP1 end, so a player-one
		// goal into GoalP2 lights GoalFxP1.
		gm.goalFxP1 = At("GoalFxP1", -200f, false);
		gm.goalFxP2 = At("GoalFxP2", 200f, false);
		gm.goalP1ExplosionPoint = gm.goalFxP1.transform;
		gm.goalP2ExplosionPoint = gm.goalFxP2.transform;
		gm.preGoalCamera = Cam("PreGoalCamera");
		// The pan target is at the GoalP2 end. The PreGoal test expects the camera to face -z one
		// step after the pan starts.
		gm.preGoalCamera.AddComponent<CameraGoalPan>().targetPoint = At("PanTarget", -200f).transform;
		gm.goalCameraP1 = Cam("GoalCameraP1");
		gm.goalCameraP2 = Cam("GoalCameraP2");
		gm.timeToStart = In<Text>(Make("Countdown"));
		gm.scorePanel = Off("ScorePanel");
		gm.matchTime = In<Text>(gm.scorePanel);
		gm.p1PointsLabel = In<Text>(gm.scorePanel);
		gm.p2PointsLabel = In<Text>(gm.scorePanel);
		gm.p1Logo = In<Image>(gm.scorePanel);
		gm.p2Logo = In<Image>(gm.scorePanel);
		gm.winnerCarObject = Make<WinnerCar>("WinnerCar");
		// One winner model per car. For a player-one win with car 0, the match test expects model
		// 0 to show.
		gm.winnerCarObject.carsModels = new[] { Off("W", u), Off("W", u), Off("W", u) };
		gm.vcList = new vehicleController[0];
		GameObject[] holders = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			holders[i] = Off("Car");
			// Holders in order Player, Player2, CarAI and CarAI2. In the two-player contest
			// gm.cpuCar ends up as model 2 of the CarAI holder, as the turn test asserts.
			holders[i].tag = new[] { "Player", "Player2", "CarAI", "CarAI2" }[i];
			Transform[] models = new Transform[3];
			for (int m = 0; m < 3; m++) {
				GameObject car = Make("Model" + m, holders[i]);
				vehicleController vc = car.AddComponent<vehicleController>();
				vc.rbody = car.AddComponent<Rigidbody>();
				vc.physicsBody = car;
				car.AddComponent<AudioSource>();
				car.AddComponent<AdditionalControls>();
				// Every holder except player one's gets CarAI on each model. dontMove is set on
				// all of them, and isAlly only on the Player2 holder (i == 1).
				if (i > 0) {
					CarAI ai = car.AddComponent<CarAI>();
					ai.dontMove = true;
					ai.isAlly = i == 1;
				}
				models[m] = car.transform;
			}
			// The holder is still inactive, so its CarSelector receives the three model transforms
			// before the holder is ever activated.
			CarArray.SetValue(holders[i].AddComponent<CarSelector>(), models);
		}
		gm.playerCar = holders[0];
		gm.playerCar2 = holders[1];
		gm.cpuCar = holders[2];
		gm.cpuCar2 = holders[3];
		// Passing true makes the search include inactive children, which matters because every
		// holder is inactive at this point.
		gm.playerAdditControls = holders[0].GetComponentInChildren<AdditionalControls>(true);
		gm.cpuCarAdditControls = holders[2].GetComponentInChildren<AdditionalControls>(true);
		GameObject balls = Make<BallSelector>("Balls").gameObject;
		// Three tagged balls, one per ball choice. The helpers reach the one in play through
		// gm.ballGo.
		for (int b = 0; b < 3; b++) {
			GameObject ball = Make("Ball" + b, balls);
			ball.tag = "Ball";
			ball.AddComponent<Rigidbody>();
			ball.AddComponent<Collider>();
			ball.AddComponent<MeshRenderer>();
			ball.AddComponent<Ball>();
		}
		end = Make<EndPanelSetter>("EndPanelSetter");
		// The end panel starts hidden. The tests wait for it to turn on as the sign that a match
		// or contest has ended.
		GameObject e = end.endPanel = Off("EndPanel", end.gameObject);
		end.titleText = In<Text>(e);
		end.fansText = In<Text>(e);
		end.coinsText = In<Text>(e);
		end.goalsText = In<Text>(e);
		end.p1Result = In<Text>(e);
		end.p2Result = In<Text>(e);
		end.packImage = In<Image>(Make("Pack", e));
		end.fansSymbol = In<Image>(e);
		end.p1Logo = In<Image>(e);
		end.p2Logo = In<Image>(e);
	}

	/// <summary>
	/// Game type 0 is a match, 1 a one-player free kick and 2 a two-player free kick, as the tests
	/// use them. The three steps after Play let the new scene load and start.
	/// </summary>
	void Play(int type) {
		options.gameType.value = type;
		options.Play();
		EngineHost.Step(3);
	}

	void Kickoff() {
		Play(0);
		// The score panel turns on when the three-second countdown ends, so five seconds is
		// enough.
		Assert.True(EngineHost.RunUntil(() => gm.scorePanel.activeSelf, 5f));
	}

	void Touch(GameObject other, string message = "OnCollisionEnter") {
		gm.ballGo.SendMessage(message, new Collision(other));
	}

	void Enter(GameObject goal, Collider col = null) {
		// Uses the ball's own collider unless another is passed. The result test passes a non-ball
		// collider to check that such an entry doesn't score.
		goal.SendMessage("OnTriggerEnter", col ?? gm.ballGo.GetComponent<Collider>());
	}

	// A touch starts the watch; the ball goes into GoalP2 or stays.
	void Kick(GameObject car, bool score) {
		ui.BeginTurn();
		Touch(car);
		if (score) {
			// Sends the ball toward GoalP2 (-z) and lets 0.3 s pass before the goal trigger, so
			// the shot is under way when it scores.
			gm.ballGo.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, -50f);
			EngineHost.Run(0.3f);
			Enter(gm.goalP2);
		}
		EngineHost.Run(0.3f);
	}

	[Fact]
	public void Match_CountdownGoalClockEndRewardsAndAd() {
		Play(0);
		Assert.Equal("3", gm.timeToStart.text);
		EngineHost.Run(3.1f);
		Assert.Equal("0", gm.timeToStart.text);
		Assert.True(EngineHost.RunUntil(() => gm.scorePanel.activeSelf, 1f));
		Assert.Equal("2:00", gm.matchTime.text);
		Assert.Same(skins[0].logo, gm.p1Logo.sprite);
		Assert.Same(GameManager.currentIASkin.logo, gm.p2Logo.sprite);
		// Player two's team is read before the reload, so the end check can look up Team<n>Beaten
		// for that team.
		int team = GameGlobalsSoccer.teamSelectedNumberPlayer2;
		// After 10.5 s of play the reloaded scene shows 1:50, so neither the goal nor the reload
		// resets the clock, and the score of 1 carries over.
		EngineHost.Run(10.5f);
		Touch(gm.playerCar);
		Enter(gm.goalP2);
		gm.ReloadScene();
		EngineHost.Step();
		Assert.True(EngineHost.RunUntil(() => gm.scorePanel.activeSelf, 5f));
		Assert.Equal("1", gm.p1PointsLabel.text);
		Assert.Equal("1:50", gm.matchTime.text);
		// The ball leaves the floor. At 0:00 plus 3 s the end panel is still hidden and appears
		// only after the ball touches the floor again.
		Touch(GameObject.FindWithTag("Floor"), "OnCollisionExit");
		Assert.True(EngineHost.RunUntil(() => gm.matchTime.text == "0:00", 115f));
		EngineHost.Run(3f);
		Assert.False(end.endPanel.activeSelf);
		Touch(GameObject.FindWithTag("Floor"));
		EngineHost.Step();
		Assert.True(end.endPanel.activeSelf);
		Assert.True(gm.winnerCarObject.carsModels[0].activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Team" + team + "Beaten"));
		// Player one's single goal becomes the weekly global score on the leaderboard keyed Code.
		Assert.Equal(1, UM_GameServiceManager.Instance.leaderboards["Code"].GetCurrentPlayerScore(UM_TimeSpan.WEEK, UM_CollectionType.GLOBAL).LongScore);
		// Ten coins, which matches the coinsFactor of 10 set in Pitch.
		Assert.Equal("10", end.coinsText.text);
		// The interstitial is shown between 1.5 s and 2.5 s after the end panel appears.
		EngineHost.Run(1.5f);
		Assert.Equal(0, GoogleMobileAd.interstitialsShown);
		EngineHost.Run(1f);
		Assert.Equal(1, GoogleMobileAd.interstitialsShown);
		Assert.Empty(EngineHost.Errors);
	}

	// A touched ball scores against the goal's side, else nothing; only a new win is reported.
	[Theory]
	[InlineData("Player", "GoalP2", true, false, "You Win!!!", 1, 0, true)]
	[InlineData("CarAI", "GoalP2", true, true, "You Win!!!", 1, 0, false)]
	[InlineData("Player2", "GoalP1", true, false, "You Lose", 0, 1, false)]
	[InlineData(null, "GoalP2", true, false, "Draw", 0, 0, false)]
	[InlineData("Player", "GoalP2", false, false, "Draw", 0, 0, false)]
	public void Goal_SideOfToucherDecidesResult(string toucher, string goal, bool ball, bool beaten, string title, int won, int lost, bool achievement) {
		Kickoff();
		// Seeds the Beaten flag of player two's team before the goal, so only the row with no
		// prior flag expects the achievement.
		PlayerPrefs.SetInt("Team" + GameGlobalsSoccer.teamSelectedNumberPlayer2 + "Beaten", beaten ? 1 : 0);
		EngineHost.Run(1.5f);
		if (toucher != null) {
			Touch(GameObject.FindWithTag(toucher).transform.GetChild(0).gameObject);
		}
		Enter(GameObject.FindWithTag(goal), ball ? null : Make<Collider>("Boot"));
		// 130 s covers the rest of the two-minute match, so rows without a valid goal end on the
		// clock as draws.
		Assert.True(EngineHost.RunUntil(() => end.endPanel.activeSelf, 130f));
		Assert.Equal(title, end.titleText.text);
		Assert.Equal(won + ":" + lost, end.p1Result.text + ":" + end.p2Result.text);
		Assert.Equal(won, PlayerPrefs.GetInt("MatchsWon"));
		Assert.Equal(lost, PlayerPrefs.GetInt("MatchsLost"));
		Assert.Equal(won + lost, PlayerPrefs.GetInt("MatchsPlayed"));
		Assert.Equal(achievement, UM_GameServiceManager.Instance.achievements.ContainsKey("Code"));
	}

	[Fact]
	public void FreeKickOnePlayer_SpotTurnClockThreeKicksThenEndPanel() {
		Play(1);
		Vector3 spot = GameGlobalsSoccer.currentPositionFreeKick;
		Assert.InRange(spot.x, -120f, 120f);
		Assert.InRange(spot.z, -150f, -82f);
		// The label shows the world distance to GoalP2 at (0,0,-200), divided by 10 and truncated.
		// For example, a spot at (0,0,-100) gives 100/10 = 10 m.
		int metres = (int)(Vector3.Distance(spot, new Vector3(0f, 0f, -200f)) / 10f);
		Assert.Equal("Try #1\n Distance: " + metres + " m.", ui.distanceLabel.text);
		Assert.True(ui.panelConfirmTurn.activeSelf);
		// The ball stays hidden until BeginTurn places it on the spot.
		Assert.False(gm.ballGo.activeSelf);
		ui.BeginTurn();
		Assert.False(ui.panelConfirmTurn.activeSelf);
		Assert.Equal(spot, BallSelector.instance.transform.position);
		// Each try has a 40 s clock, which reads 00:39 after 1.5 s.
		Assert.Equal("00:40", ui.timeToEnd.text);
		EngineHost.Run(1.5f);
		Assert.Equal("00:39", ui.timeToEnd.text);
		Touch(gm.playerCar);
		EngineHost.Run(0.3f);
		// A touch with no goal within 0.3 s already counts as a failed try, and the next try's
		// panel follows 5 s later.
		Assert.Equal("FAILED!!!", ui.timeToEnd.text);
		EngineHost.Run(5f);
		Assert.StartsWith("Try #2", ui.distanceLabel.text);
		Kick(gm.playerCar, true);
		Assert.Equal("GOAL!!!", ui.timeToEnd.text);
		Assert.True(ui.pointsPlayer1[1].isOn);
		EngineHost.Run(5f);
		Assert.StartsWith("Try #3", ui.distanceLabel.text);
		ui.BeginTurn();
		// With no touch, 41.5 s runs the 40 s clock out. Time Out shows first and FAILED 2 s
		// later.
		EngineHost.Run(41.5f);
		Assert.Equal("Time Out!!!", ui.timeToEnd.text);
		EngineHost.Run(2f);
		Assert.Equal("FAILED!!!", ui.timeToEnd.text);
		EngineHost.Run(5f);
		Assert.True(end.endPanel.activeSelf);
		// A single player can't win or lose. Coins stay 0 and player two's result and logo are
		// hidden, but GoalRewardManager still counts the one goal.
		Assert.Equal("You cannot win, neither lose...", end.titleText.text);
		Assert.Equal("1", end.p1Result.text);
		Assert.False(end.p2Result.enabled || end.p2Logo.enabled);
		Assert.Equal("0", end.coinsText.text);
		Assert.Equal(0, GameManager.coins);
		Assert.Equal(1, GoalRewardManager.instance.goals);
		Assert.Empty(EngineHost.Errors);
		// Back on the options screen, a new contest starts from its first kick with no results.
		EngineHost.OpenScene("Menu");
		Play(1);
		Assert.StartsWith("Try #1", ui.distanceLabel.text);
		Assert.False(ui.pointsPlayer1[1].isOn);
	}

	[Fact]
	public void FreeKickTwoPlayers_TurnsAlternateAndPointAdvancesAfterPlayerTwo() {
		Play(2);
		// After player one's first try and 5 s, the confirm panel names player two at the same try
		// number.
		Kick(gm.playerCar, true);
		EngineHost.Run(5f);
		Assert.Equal("Player 2", ui.confirmMessageLabel.text);
		Assert.StartsWith("Try #1", ui.distanceLabel.text);
		Assert.Same(gm.cpuCar, GameObject.FindWithTag("CarAI").transform.GetChild(2).gameObject);
		// Player two's ball still rolls toward the goal when the clock runs out: the turn ends once.
		ui.BeginTurn();
		// The touch comes at 40.5 s and the ball keeps moving past the limit. The test expects
		// Time Out within the next second and FAILED only after the ball is stopped.
		EngineHost.Run(40.5f);
		Touch(gm.cpuCar);
		Rigidbody ball = gm.ballGo.GetComponent<Rigidbody>();
		ball.velocity = new Vector3(0f, 0f, -1f);
		EngineHost.Run(1f);
		Assert.Equal("Time Out!!!", ui.timeToEnd.text);
		ball.velocity = Vector3.zero;
		EngineHost.Run(2f);
		Assert.Equal("FAILED!!!", ui.timeToEnd.text);
		EngineHost.Run(5f);
		Assert.Equal("Player 1", ui.confirmMessageLabel.text);
		Assert.StartsWith("Try #2", ui.distanceLabel.text);
		// The try number advances only after player two has shot. Player one's goal on try 1 stays
		// on, and player two's miss stays off.
		Assert.True(ui.pointsPlayer1[0].isOn);
		Assert.False(ui.pointsPlayer2[0].isOn);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FreeKickTwoPlayers_PlayerTwoTouchWatchesTheShot() {
		Play(2);
		// Player one misses, so player two's goal is the only point and lands at index 0 of player
		// two's row.
		Kick(gm.playerCar, false);
		EngineHost.Run(5f);
		Kick(gm.cpuCar, true);
		Assert.Equal("GOAL!!!", ui.timeToEnd.text);
		Assert.True(ui.pointsPlayer2[0].isOn);
	}

	[Theory]
	[InlineData(0, true, "Match Options", "Game")]
	[InlineData(1, false, "Free Kick Options", "FreeKickContest")]
	public void OptionsDialog_LoadsSceneWithChosenWallAndKeeper(int type, bool withKeeper, string title, string scene) {
		dialog.gameObject.SetActive(true); // opened for a match first
		dialog.gameObject.SetActive(false);
		// The game type changes between two activations, which checks that the dialog reads the
		// type again each time it opens.
		GameGlobalsSoccer.gameTypeNumber = type;
		dialog.gameObject.SetActive(true);
		Assert.Equal(title, dialog.gameTypeLabel.text);
		Assert.Equal(type > 0, dialog.withWallToggle.gameObject.activeSelf);
		dialog.withWallToggle.isOn = type > 0;
		dialog.withGoalkeeperToggle.isOn = withKeeper;
		dialog.AcceptOptions();
		EngineHost.Step(3);
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
		// The keeper object and the gloves icon follow the keeper toggle, and the wall icon
		// follows the wall toggle, which is on only for free kicks.
		Assert.Equal(withKeeper, keeper.activeSelf);
		Assert.Equal(withKeeper, ui.iconGloves.activeSelf);
		Assert.Equal(type > 0, ui.iconWall.activeSelf);
	}

	[Fact]
	public void PreGoal_PansCameraThenGoalShowsEffects() {
		Kickoff();
		Enter(GameObject.FindWithTag("PreGoal"));
		Assert.True(gm.preGoalCamera.activeSelf);
		Assert.Null(GameObject.Find("MobileInputSoccer"));
		Assert.False(gm.cFreak.activeSelf);
		EngineHost.Step();
		// After one step the pan camera faces -z, toward the target at the GoalP2 end.
		Assert.True(Vector3.Distance(-Vector3.forward, gm.preGoalCamera.transform.forward) < 0.001f);
		Touch(gm.playerCar);
		Enter(gm.goalP2);
		// A player-one goal lights only GoalFxP1 and switches to player one's goal camera.
		Assert.True(gm.goalFxP1.activeSelf);
		Assert.False(gm.goalFxP2.activeSelf);
		Assert.True(gm.goalCameraP1.activeSelf);
		Assert.True(gm.playerCar.GetComponent<Rigidbody>().velocity.z > 0f);
	}
}
