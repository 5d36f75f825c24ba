/*
 * Builds the basketball mode in the engine host and plays it through. Scene starts scene 0's kept
 * services, then registers a "Basket" builder with a fixed catalogue of three cars and ten skins
 * and opens it in the chosen mode. The tests move time on with EngineHost.Step and Run, and stand
 * in for physics by sending OnTriggerEnter and OnCollisionEnter messages. They then check labels,
 * try marks, PlayerPrefs, coins and the leaderboard score, reaching the game only through static
 * instances such as GameManagerNBARL.instance, which they read again after a reload. Every test
 * ends by asserting that nothing was logged as an error.
 */
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Basketball-style mode, GameManagerNBARL: match and triple contest.</summary>
public class BasketTests : World
{
	/// <summary>
	/// Name and tag are the same, so the game's FindGameObjectWithTag lookups reach the object by
	/// the name used here.
	/// </summary>
	static GameObject Tagged(string tag, GameObject parent = null) {
		GameObject go = Make(tag, parent);
		go.tag = tag;
		return go;
	}

	static Text Label(string name, GameObject parent = null) {
		Text text = Make<Text>(name, parent);
		text.gameObject.AddComponent<DOTweenAnimation>();
		return text;
	}

	// A car as its prefab holds it: a root with CarSelector and one model that drives.
	static GameObject Car(string tag, out AdditionalControls controls) {
		GameObject root = Tagged(tag), model = Make("Model", root);
		vehicleController vc = model.AddComponent<vehicleController>();
		vc.rbody = model.AddComponent<Rigidbody>();
		vc.physicsBody = model;
		model.AddComponent<AudioSource>();
		model.AddComponent<Collider>();
		Make<Collider>("colLB", model);
		controls = model.AddComponent<AdditionalControls>();
		if (tag == "CarAI") {
			model.AddComponent<CarAI>().dontMove = true;
		}
		// carArray is private, so reflection fills it with the model as the selector's only car.
		typeof(CarSelector).GetField("carArray", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(root.AddComponent<CarSelector>(), new[] { model.transform });
		return root;
	}

	// Scene 0's kept services, then the basketball scene as its file holds it, opened in the given mode.
	static void Scene(int gameType) {
		// Set before the scene opens; the tests use 0 for a timed match, 1 for a one-player triple
		// contest and 2 for a two-player contest.
		GameGlobalsSoccer.gameTypeNumber = gameType;
		List<CarInfo> cars = new List<CarInfo>();
		List<SkinInfo> skins = new List<SkinInfo>();
		// Skin i gets index i / 2 and car i % 3, so skin 2 has index 1 and belongs to car 2, and
		// skin 7 has index 3 and belongs to car 1. cars[i % 3] only works because the first three
		// passes add car i before they read it.
		for (int i = 0; i < 10; i++) {
			if (i < 3) {
				CarInfo car = ScriptableObject.CreateInstance<CarInfo>();
				car.id = "car" + i;
				car.index = i;
				car.selectedAtStart = i == 0;
				cars.Add(car);
			}
			SkinInfo skin = ScriptableObject.CreateInstance<SkinInfo>();
			skin.id = "skin" + i;
			skin.index = i / 2;
			skin.car = cars[i % 3];
			skins.Add(skin);
		}
		// The services are built and stepped once before the Basket scene is registered and
		// opened.
		EngineHost.Build(() => {
			Make<AdmobManager>("Admob", Make<Adman>("Adman").gameObject);
			Make<GameServicesManager>("GameServices");
		});
		EngineHost.Step();
		EngineHost.RegisterScene("Basket", () => {
			GameManager catalog = Make<GameManager>("GameManager");
			catalog.carsList = cars;
			catalog.skinsList = skins;
			Make<EventManager>("EventManager");
			// With this factor, the single match win checked later yields GameManager.coins == 10.
			Make<RewardManager>("RewardManager").coinsFactor = 10;
			UIManager ui = Make<UIManager>("UI");
			ui.timeToEnd = Label("TimeToEnd");
			ui.panelConfirmTurn = Make("ConfirmTurn");
			ui.confirmMessageLabel = Make<Text>("ConfirmMessage");
			ui.panelPlayer1 = Make("PanelP1");
			ui.panelPlayer2 = Make("PanelP2");
			ui.otherTurn = Make("OtherTurn");
			ui.pointsPlayer1 = new List<Toggle>();
			ui.pointsPlayer2 = new List<Toggle>();
			// Three try marks per player, one for each shot of a contest.
			for (int i = 0; i < 3; i++) {
				ui.pointsPlayer1.Add(Make<Toggle>("P1Try" + i, ui.panelPlayer1));
				ui.pointsPlayer2.Add(Make<Toggle>("P2Try" + i, ui.panelPlayer2));
			}
			Tagged("MainCamera").AddComponent<Camera>();
			Tagged("StartPosP1");
			Tagged("StartPosP2");
			Tagged("StartPosBall");
			Tagged("BallCircle");
			Tagged("GoalP1").AddComponent<Goal>();
			Tagged("GoalP2").AddComponent<Goal>();
			Make("MobileInputNBA");
			BallSelector selector = Make<BallSelector>("Balls");
			for (int i = 0; i < 4; i++) {
				GameObject ball = Tagged("Ball", selector.gameObject);
				ball.AddComponent<Rigidbody>();
				ball.AddComponent<MeshRenderer>();
				ball.AddComponent<Collider>();
				ball.AddComponent<Ball>();
			}
			RampsManager ramps = Make<RampsManager>("Ramps");
			ramps.ramps = new GameObject[3];
			// Three ramps, each with three release triggers that carry TriggerBall; Spot reads
			// back which ramp and which trigger are active.
			for (int i = 0; i < 3; i++) {
				ramps.ramps[i] = Make("Ramp" + i, ramps.gameObject);
				ramps.ramps[i].AddComponent<RampsTriggersManager>().rampTriggers = new[] {
					Make("Trigger0", ramps.ramps[i]), Make("Trigger1", ramps.ramps[i]), Make("Trigger2", ramps.ramps[i]) };
				System.Array.ForEach(ramps.ramps[i].GetComponent<RampsTriggersManager>().rampTriggers, t => t.AddComponent<TriggerBall>());
			}
			GameManagerNBARL gm = Make<GameManagerNBARL>("GameManagerNBARL");
			// The out argument stores the model's AdditionalControls straight into the manager's
			// field.
			gm.playerCar = Car("Player", out gm.playerAdditControls);
			gm.player2Car = Car("CarAI", out gm.player2AdditControls);
			gm.timeToStart = Label("TimeToStart", Make("Countdown"));
			gm.scorePanel = Make("ScorePanel");
			// Hidden at the start: Kickoff waits for it to show, and the match test waits for it
			// to hide again at the end.
			gm.scorePanel.SetActive(false);
			gm.matchTime = Label("MatchTime", gm.scorePanel);
			gm.p1PointsLabel = Make<Text>("P1Points", gm.scorePanel);
			gm.p2PointsLabel = Make<Text>("P2Points", gm.scorePanel);
			gm.p1Logo = Make<Image>("P1Logo", gm.scorePanel);
			gm.p2Logo = Make<Image>("P2Logo", gm.scorePanel);
			gm.winnerCarObject = Make<WinnerCar>("WinnerCar");
			gm.winnerCarObject.carsModels = new GameObject[3];
			// Every winner model starts hidden; the contest tests check that the winner's index
			// alone becomes active.
			for (int i = 0; i < 3; i++) {
				(gm.winnerCarObject.carsModels[i] = Make("Winner" + i, gm.winnerCarObject.gameObject)).SetActive(false);
			}
			gm.cFreak = Make("CFreak");
			gm.goalFxP1 = Make("GoalFxP1");
			gm.goalFxP2 = Make("GoalFxP2");
			gm.goalCameraP1 = Make("GoalCameraP1");
			gm.goalCameraP2 = Make("GoalCameraP2");
			gm.goalP1ExplosionPoint = Make("ExplosionP1").transform;
			gm.goalP2ExplosionPoint = Make("ExplosionP2").transform;
		});
		EngineHost.OpenScene("Basket");
	}

	// The countdown of a match runs out: the score panel shows.
	static GameManagerNBARL Kickoff() {
		// Allows up to 7 seconds for the countdown to run out. After a reload the caller must use
		// the returned instance, not an older one.
		Assert.True(EngineHost.RunUntil(() => GameManagerNBARL.instance.scorePanel.activeSelf, 7));
		return GameManagerNBARL.instance;
	}

	static void Hoop(string goal, GameObject by) {
		// by's Collider is what the goal receives, so the same call sends a ball or, in the
		// refused case, a car.
		GameObject.FindGameObjectWithTag(goal).SendMessage("OnTriggerEnter", by.GetComponent<Collider>());
	}

	// The car's wheel crosses the ramp's trigger, which releases the ball; the car touches the ball.
	static void Release() {
		GameObject wheel = GameObject.Find("colLB");
		Object.FindObjectOfType<TriggerBall>().gameObject.SendMessage("OnTriggerEnter", wheel.GetComponent<Collider>());
		// The wheel object stands as the other party of the ball's collision.
		BallSelector.instance.ActiveBall().SendMessage("OnCollisionEnter", new Collision(wheel));
	}

	// One contest turn from the confirm button: the car hits the release trigger, the ball drops through the
	// hoop or not and lands; the turn's result shows, then the scene reloads or the contest ends.
	static void Shot(bool score) {
		// A few frames let the scene that has just opened start up before the turn begins.
		EngineHost.Step(5);
		GameManagerNBARL gm = GameManagerNBARL.instance;
		UIManager.instance.BeginTurn();
		EngineHost.KeyDown(KeyCode.F);
		EngineHost.Run(3);
		// Pressing F and running three seconds must have started the car; the rest of the turn
		// relies on it.
		Assert.True(gm.startToMove);
		Release();
		if (score) {
			Hoop("GoalP2", BallSelector.instance.ActiveBall());
		}
		gm.BallTouchTheGround();
		EngineHost.Step();
		Assert.Equal(score ? "You Scored!!!" : "Failed!!!", UIManager.instance.timeToEnd.text);
		// Just past five seconds, after which the game has reloaded the scene or ended the
		// contest.
		EngineHost.Run(5.1f);
	}

	static bool[] Marks(List<Toggle> marks) {
		return marks.ConvertAll(t => t.isOn).ToArray();
	}

	/// <summary>
	/// Player one's points in these tests: 1 after the match won 1–0, 2 after two of three contest
	/// shots, and 1 in the two-player contest.
	/// </summary>
	static long Best() {
		return UM_GameServiceManager.Instance.leaderboards["LEADERBOARD_ID"].GetCurrentPlayerScore(UM_TimeSpan.WEEK, UM_CollectionType.GLOBAL).LongScore;
	}

	/// <summary>
	/// -1 when no object in the set is active, as after a contest ends.
	/// </summary>
	static int ActiveIndex(GameObject[] set) {
		return System.Array.FindIndex(set, go => go.activeSelf);
	}

	// The active ramp and its active trigger.
	static int[] Spot() {
		// The caller needs a ramp to be active, or ramps[-1] throws.
		GameObject[] ramps = RampsManager.instance.ramps;
		int ramp = ActiveIndex(ramps);
		return new[] { ramp, ActiveIndex(ramps[ramp].GetComponent<RampsTriggersManager>().rampTriggers) };
	}

	[Fact]
	public void Match_GoalScoresAndKeepsAfterReloadThenEndsWithAchievementAndLeaderboard() {
		Scene(0);
		GameManagerNBARL gm = GameManagerNBARL.instance;
		Text count = gm.timeToStart;
		string shown = "";
		// Adds each new countdown text once: empty text and a repeat of the last digit are
		// skipped, so frames showing "5", "5", "4" add up to "54".
		Assert.True(EngineHost.RunUntil(() => {
			shown += count.text == "" || shown.EndsWith(count.text) ? "" : count.text;
			return gm.scorePanel.activeSelf;
		}, 7));
		Assert.Equal("543210", shown);
		Assert.False(count.transform.parent.gameObject.activeSelf);
		Assert.Equal("2:00", gm.matchTime.text);
		EngineHost.Run(10);
		// Ten seconds of play take the clock from 2:00 to 1:50.
		Assert.Equal("1:50", gm.matchTime.text);
		GameObject ball = BallSelector.instance.ActiveBall();
		// The ball is last touched by player one's car, so sending it into GoalP2 scores for
		// player one.
		ball.SendMessage("OnCollisionEnter", new Collision(gm.playerAdditControls.gameObject));
		Hoop("GoalP2", ball);
		Assert.Equal("1", gm.p1PointsLabel.text);
		Assert.True(gm.goalFxP1.activeSelf);
		// Waiting past the goal's five seconds reloads the scene, and the score and clock must
		// survive the reload.
		EngineHost.Run(5.1f);
		gm = Kickoff();
		Assert.Equal("1", gm.p1PointsLabel.text);
		Assert.Equal("1:50", gm.matchTime.text);
		// Up to 115 seconds, enough for the remaining 1:50 to run out and the match to end.
		Assert.True(EngineHost.RunUntil(() => !gm.scorePanel.activeSelf, 115));
		Assert.Equal(1, PlayerPrefs.GetInt("MatchsWon"));
		Assert.Equal(10, GameManager.coins);
		Assert.Equal(1, Best());
		string team = GameGlobalsSoccer.teamSelectedNumberPlayer2.ToString();
		Assert.True(UM_GameServiceManager.Instance.achievements.ContainsKey("ACHIEVEMENT_ID_TEAM_" + team));
		Assert.Equal(1, PlayerPrefs.GetInt("Team" + team + "Beaten"));
		// With player one on team 1, the AI's random team is never 1 and its logo's skin is the team it shows.
		GameManager.skins[2].selected = true;
		// Skin 2 was built with index 2 / 2 = 1, which puts player one on team 1.
		MethodInfo pick = typeof(GameManagerNBARL).GetMethod("SelectedCarPlayer2", BindingFlags.Instance | BindingFlags.NonPublic);
		// Forty draws, so that an AI pick of team 1 would be likely to show up.
		for (int i = 0; i < 40; i++) {
			pick.Invoke(gm, null);
			Assert.NotEqual(1, GameGlobalsSoccer.teamSelectedNumberPlayer2);
			Assert.Equal(GameGlobalsSoccer.teamSelectedNumberPlayer2, GameManager.currentIASkin.index);
		}
		Assert.Empty(EngineHost.Errors);
	}

	// Each shot is kept across the reloads, the end sums them, and the next contest starts fresh.
	[Fact]
	public void TripleContest_KeepsThreeShotsAcrossReloadsSumsThemAndNextStartsFresh() {
		Scene(1);
		Shot(true);
		// The first shot reloads the same scene rather than leaving it.
		Assert.Equal("Basket", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Shot(false);
		Shot(true);
		Assert.Equal(new[] { true, false, true }, Marks(UIManager.instance.pointsPlayer1));
		Assert.Equal(2, Best());
		// After the third shot, no ramp is left active and the first winner model shows.
		Assert.Equal(-1, ActiveIndex(RampsManager.instance.ramps));
		Assert.True(GameManagerNBARL.instance.winnerCarObject.carsModels[0].activeSelf);
		// A fresh contest: its first miss must leave all three marks off, so no mark from the
		// finished contest survives.
		EngineHost.OpenScene("Basket");
		Shot(false);
		Assert.Equal(new[] { false, false, false }, Marks(UIManager.instance.pointsPlayer1));
		Assert.Empty(EngineHost.Errors);
	}

	// A car through the hoop is refused; a turn times out after 20 seconds, and a release just after ends it once.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Turn_CarInHoopOrTimeOutScoresNothing(bool release) {
		Scene(2);
		EngineHost.Step(5);
		GameManagerNBARL gm = GameManagerNBARL.instance;
		UIManager.instance.BeginTurn();
		// A turn starts with 20 seconds on its clock.
		Assert.Equal("00:20", UIManager.instance.timeToEnd.text);
		if (release) {
			Release();
			// The car itself goes through the hoop after the release; the shot must still end as
			// "Failed!!!".
			Hoop("GoalP2", gm.playerAdditControls.gameObject);
			gm.BallTouchTheGround();
		} else {
			// Runs past the 20-second limit; the release that follows must not end the turn a
			// second time.
			EngineHost.Run(21.1f);
			Assert.Equal("Time Out!!!", UIManager.instance.timeToEnd.text);
			Release();
			gm.BallTouchTheGround();
		}
		EngineHost.Run(2.1f);
		Assert.Equal("Failed!!!", UIManager.instance.timeToEnd.text);
		Assert.False(UIManager.instance.pointsPlayer1[0].isOn);
		Assert.Equal(1, PlayerPrefs.GetInt("IsPlayerOneTurn"));
		Assert.Empty(EngineHost.Errors);
	}

	// Each new ramp draws its trigger at random; player two then shoots from the same ramp and trigger.
	[Fact]
	public void Ramps_TriggerDrawnAtRandomAndKeptForPlayerTwo() {
		Scene(2);
		EngineHost.Step(5);
		HashSet<int> drawn = new HashSet<int>();
		// Thirty new ramps, each drawing a trigger; seeing more than one trigger index shows the
		// draw is not fixed.
		for (int i = 0; i < 30; i++) {
			RampsManager.instance.NextRamp();
			drawn.Add(Spot()[1]);
		}
		Assert.True(drawn.Count > 1);
		// The spot is read before player one's shot and compared after the reload that hands the
		// turn to player two.
		int[] spot = Spot();
		Shot(true);
		EngineHost.Step(5);
		GameManagerNBARL gm = GameManagerNBARL.instance;
		Assert.Equal("Player 2", UIManager.instance.confirmMessageLabel.text);
		Assert.True(gm.player2Car.activeSelf && !gm.playerCar.activeSelf);
		Assert.Equal(spot, Spot());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TwoPlayerContest_AlternatesTurnsAndShowsWinnerCar() {
		Scene(2);
		// Turns alternate starting with player one, so player one gets true, false, false and
		// player two gets true, true, true. Player two wins 3–1, and winner model 2 shows.
		foreach (bool score in new[] { true, true, false, true, false, true }) {
			Shot(score);
		}
		Assert.Equal(new[] { true, false, false }, Marks(UIManager.instance.pointsPlayer1));
		Assert.Equal(new[] { true, true, true }, Marks(UIManager.instance.pointsPlayer2));
		Assert.Equal(1, Best());
		Assert.True(GameManagerNBARL.instance.winnerCarObject.carsModels[2].activeSelf);
		Assert.Empty(EngineHost.Errors);
	}
}
