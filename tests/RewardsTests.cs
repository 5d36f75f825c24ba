/*
 * Exercises the reward flows: the daily booster panel, the goal-count pack, championship entry and
 * progress, end-of-match payouts and the winner podium. Scenes are registered by name and opened
 * again to stand for going back to the menu. Age moves a ClockManager's saved start back in
 * PlayerPrefs to end a wait without real time passing. The constructor hooks
 * BoosterInfo.OnOpenBooster so a test counts boosters opened in opened. cup holds the
 * ChampionshipSetter from the latest menu load, and Play and the asserts read it.
 * GameManager.EndAllStarGame(p1, p2) reports a result, which the goal pack, the championship and
 * the end panel all react to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Daily reward, goal pack, championship, match rewards with the end panel, winners.</summary>
public class RewardsTests : World
{
	int opened;
	ChampionshipSetter cup;

	public RewardsTests() {
		// xUnit makes a new instance for each test, so opened starts at zero in every test.
		BoosterInfo.OnOpenBooster += c => opened++;
	}

	static BoosterInfo Booster(int valueInCoins = 0) {
		BoosterInfo b = ScriptableObject.CreateInstance<BoosterInfo>();
		b.id = "pack";
		b.icon = new Sprite();
		// valueInCoins is what the won championship pays for its booster in the match scene.
		b.valueInCoins = valueInCoins;
		return b;
	}

	// A clock's wait began this many hours ago.
	static void Age(string clock, double hours) {
		// The start is stored as the Ticks of local time minus the given hours, written as a
		// string.
		PlayerPrefs.SetString("ClockStart_" + clock, DateTime.Now.AddHours(-hours).Ticks.ToString());
	}

	[Fact]
	public void DailyRewardShowsOnFirstLaunchAndAgainOnceItsWaitIsOver() {
		BoosterInfo booster = Booster();
		GameObject panel = null;
		Button open = null;
		// The scene is kept as an action so the same setup can be built again after Restart.
		Action scene = () => {
			Make<AnalyticsManager>("Analytics");
			panel = Make("DailyPanel");
			panel.SetActive(false);
			open = Make<Button>("Open", panel);
			GameObject go = Make("Daily");
			go.AddComponent<ClockManager>();
			DailyRewardManager daily = go.AddComponent<DailyRewardManager>();
			daily.dailyRewPanel = panel;
			daily.btnOpen = open;
			daily.dailyBooster = booster;
		};
		EngineHost.Build(scene);
		// On first launch the panel is active right after Build, before any frame is stepped.
		Assert.True(panel.activeSelf);
		open.onClick.Invoke();
		Assert.Equal(1, opened);
		panel.SetActive(false);

		Restart();
		EngineHost.Build(scene);
		// Three frames after the restart the panel stays hidden. Moving the clock back 25 hours
		// then shows it on the next frame.
		EngineHost.Step(3);
		Assert.False(panel.activeSelf);
		Age("Daily", 25);
		EngineHost.Step();
		Assert.True(panel.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GoalPackFillsWithMatchGoalsThenOpensAndWaits() {
		BasketPackSetter pack = null;
		PackSetter cards = null;
		EngineHost.RegisterScene("Menu", () => {
			Make<AnalyticsManager>("Analytics");
			cards = Pack();
			cards.gamePanel.SetActive(true);
			GameObject go = Make("GoalPack", cards.gamePanel);
			// A 4-hour wait after the pack opens, seen later as a countdown starting with 03:59.
			go.AddComponent<ClockManager>().hours = 4;
			pack = go.AddComponent<BasketPackSetter>(); // wakes before the reward manager
			GoalRewardManager goals = go.AddComponent<GoalRewardManager>();
			goals.goalsRequired = 5;
			goals.booster = Booster();
			pack.amountGoals = Make<Text>("Amount", go);
			pack.barGoals = Make<Image>("Bar", go);
			pack.time = Make<Text>("Time", go);
			pack.button = Make<Button>("Open", go);
			pack.barState = Make("BarState", go);
			pack.nextState = Make("NextState", go);
			pack.openState = Make("OpenState", go);
		});
		EngineHost.OpenScene("Menu");
		EngineHost.Step();
		Assert.Equal("0/5", pack.amountGoals.text);
		// A 3-1 result adds player one's 3 goals: 3/5 gives a bar of 0.6. Clicking while the bar
		// isn't full opens nothing.
		GameManager.EndAllStarGame(3, 1);
		EngineHost.OpenScene("Menu");
		EngineHost.Step();
		Assert.Equal(0.6f, pack.barGoals.fillAmount, 3);
		pack.button.onClick.Invoke();
		Assert.Equal(0, opened);

		// 3+4 makes 7 goals, shown as 5/5, which switches to the open state.
		GameManager.EndAllStarGame(4, 0);
		EngineHost.OpenScene("Menu");
		EngineHost.Step();
		Assert.Equal("5/5", pack.amountGoals.text);
		Assert.True(pack.openState.activeSelf);
		Assert.False(pack.barState.activeSelf);
		pack.button.onClick.Invoke();
		// Run advances 0.6 seconds instead of one frame; the opened booster and the hidden game
		// panel are checked after it.
		EngineHost.Run(0.6f);
		Assert.Equal(1, opened);
		Assert.False(cards.gamePanel.activeSelf);
		Assert.Empty(EngineHost.Errors);
		cards.cards[0].button.onClick.Invoke();
		EngineHost.Step();
		Assert.True(pack.nextState.activeSelf);
		Assert.StartsWith("03:59:", pack.time.text);
		// While the pack waits, goals from a new match are not counted.
		GameManager.EndAllStarGame(2, 0);
		Assert.Equal(0, GoalRewardManager.instance.goals);

		// Moving the clock back 5 hours passes the 4-hour wait, and the bar returns at 0/5.
		Age("GoalPack", 5);
		EngineHost.Run(0.6f);
		Assert.True(pack.barState.activeSelf);
		Assert.Equal("0/5", pack.amountGoals.text);
	}

	/// <summary>
	/// Two matches; a win pays 300 coins and 20 fans, a loss costs 10 fans, and the booster is
	/// worth 50 coins.
	/// </summary>
	static ChampionshipInfo Championship(string name, int cost) {
		ChampionshipInfo c = ScriptableObject.CreateInstance<ChampionshipInfo>();
		c.championshipName = name;
		c.cost = cost;
		c.matchs = 2;
		c.coinsReward = 300;
		c.fansReward = 20;
		c.lostFans = 10;
		c.boosterReward = Booster(50);
		return c;
	}

	// The menu with the championship card and the match scene with its reward manager.
	void ChampionshipScenes(int coins) {
		GameManager.coins = coins;
		// Rookie costs 100 and Pro 250; the won test moves from the first to the second in list
		// order.
		List<ChampionshipInfo> list = new List<ChampionshipInfo> { Championship("Rookie", 100), Championship("Pro", 250) };
		EngineHost.RegisterScene("Menu", () => {
			// The menu is rebuilt on each OpenScene, so cup is set again to the new card every
			// time.
			Make<GameManager>("GameManager").championshipsList = list;
			Make<AnalyticsManager>("Analytics");
			MsgManager msg = Make<MsgManager>("Msg");
			msg.msgPanel = Make("MsgPanel", msg.gameObject);
			msg.msgPanel.SetActive(false);
			msg.msgText = Make<Text>("MsgText", msg.gameObject);
			GameObject go = Make("Championship");
			cup = go.AddComponent<ChampionshipSetter>();
			cup.championshipName = Make<Text>("Name", go);
			cup.rewardFans = Make<Text>("Fans", go);
			cup.rewardCoins = Make<Text>("Coins", go);
			cup.rewardPack = Make<Image>("Pack", go);
			cup.requireFans = Make<Text>("Require", go);
			cup.button = Make<Button>("Play", go);
			cup.buttonText = Make<Text>("Cost", go);
			cup.buttonIcon = Make("Icon", go);
			cup.cups = new List<GameObject> { Make("Cup0", go), Make("Cup1", go) };
		});
		EngineHost.RegisterScene("Game", () => Make<RewardManager>("Rewards"));
		EngineHost.OpenScene("Menu");
	}

	void Play() {
		cup.button.onClick.Invoke();
		// The step after the click lets the scene switch happen before the asserts.
		EngineHost.Step();
	}

	[Fact]
	public void ChampionshipIsStartedForItsCostAndContinuedFree() {
		ChampionshipScenes(150);
		Assert.Equal("Rookie", cup.championshipName.text);
		Assert.Equal("100", cup.buttonText.text);
		Assert.True(cup.cups[0].activeSelf);
		Assert.False(cup.cups[1].activeSelf);
		Play();
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		// 150-100 leaves 50 after entry.
		Assert.Equal(50, GameManager.coins);
		GameManager.EndAllStarGame(2, 1);

		Restart();
		// ChampionshipScenes sets the coins itself, so the current total is passed to carry it
		// over.
		ChampionshipScenes(GameManager.coins);
		Assert.Equal("1/2", cup.buttonText.text);
		Assert.False(cup.buttonIcon.activeSelf);
		Play();
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		// Continuing costs nothing: coins stay at 50.
		Assert.Equal(50, GameManager.coins);
	}

	[Fact]
	public void ChampionshipWonPaysItsRewardAndMovesToTheNext() {
		ChampionshipScenes(100);
		Play();
		// Entering with exactly the 100 cost leaves 0, so the total below is the reward alone.
		GameManager.EndAllStarGame(1, 0);
		GameManager.EndAllStarGame(1, 0);
		// The cup's coins and its booster, paid in coins as the match scene holds no slot.
		Assert.Equal(300 + 50, GameManager.coins);
		Assert.Equal(20, GameManager.fans);
		Restart();
		ChampionshipScenes(GameManager.coins);
		Assert.Equal("Pro", cup.championshipName.text);
		Assert.Equal("250", cup.buttonText.text);
		Assert.True(cup.cups[1].activeSelf);
	}

	[Fact]
	public void ChampionshipIsRefusedWhenCoinsAreShort() {
		ChampionshipScenes(99);
		Play();
		// 99 is below the 100 cost: the menu stays, coins are untouched and the message panel
		// shows.
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.Equal(99, GameManager.coins);
		Assert.True(MsgManager.instance.msgPanel.activeSelf);
		Assert.Equal("100", cup.buttonText.text);
	}

	[Theory]
	[InlineData(1, 1, "0/2", 0)]
	[InlineData(0, 1, "100", -10)]
	public void ChampionshipWaitsOnADrawAndEndsOnALoss(int p1, int p2, string button, int fans) {
		ChampionshipScenes(100);
		Play();
		GameManager.EndAllStarGame(p1, p2);
		EngineHost.OpenScene("Menu");
		Assert.Equal(button, cup.buttonText.text);
		Assert.Equal(fans, GameManager.fans);
		Assert.Equal("Rookie", cup.championshipName.text);
	}

	// The match scene: rewards of 10 coins, 1 ring and 4 fans a goal of difference, the end panel.
	EndPanelSetter EndScene() {
		EndPanelSetter end = null;
		EngineHost.Build(() => {
			// The player's selected skin gives p1's logo, and currentIASkin gives p2's.
			SkinInfo team = ScriptableObject.CreateInstance<SkinInfo>();
			team.id = "team";
			team.selectedAtStart = true;
			team.logo = new Sprite();
			Make<GameManager>("GameManager").skinsList = new List<SkinInfo> { team };
			GameManager.currentIASkin = ScriptableObject.CreateInstance<SkinInfo>();
			GameManager.currentIASkin.logo = new Sprite();
			foreach (string tag in new[] { "MainCamera", "StartPosP1", "StartPosP2", "StartPosBall" }) {
				Make(tag).tag = tag;
			}
			Make<GameManagerSoccer>("GameManagerSoccer").enabled = false;
			RewardManager rewards = Make<RewardManager>("Rewards");
			rewards.coinsFactor = 10;
			rewards.ringsFactor = 1;
			rewards.fansFactor = 4;
			// The goal pack manager is in this scene too, so it also receives the match end.
			Make<ClockManager>("GoalPack").gameObject.AddComponent<GoalRewardManager>();
			GameObject go = Make("End");
			end = go.AddComponent<EndPanelSetter>();
			end.endPanel = Make("Panel", go);
			end.endPanel.SetActive(false);
			end.titleText = Make<Text>("Title", go);
			end.fansText = Make<Text>("Fans", go);
			end.coinsText = Make<Text>("Coins", go);
			// The pack image sits under PackArea; the theory checks that the area stays hidden.
			end.packImage = Make<Image>("Pack", Make("PackArea", go));
			end.fansSymbol = Make<Image>("Symbol", go);
			end.goalsText = Make<Text>("Goals", go);
			end.p1Logo = Make<Image>("P1Logo", go);
			end.p2Logo = Make<Image>("P2Logo", go);
			end.p1Result = Make<Text>("P1", go);
			end.p2Result = Make<Text>("P2", go);
		});
		return end;
	}

	[Theory]
	[InlineData(3, 1, "You Win!!!", 20, 8, "+")]
	[InlineData(2, 2, "Draw", 0, 0, "+")]
	[InlineData(1, 3, "You Lose", 0, -4, "-")]
	public void MatchEndShowsResultAndPaysByGoalDifference(int p1, int p2, string title, int coins, int fans, string symbol) {
		EndPanelSetter end = EndScene();
		GameManager.EndAllStarGame(p1, p2);
		Assert.True(end.endPanel.activeSelf);
		Assert.Equal(title, end.titleText.text);
		Assert.Equal(p2.ToString(), end.p2Result.text);
		Assert.Equal(GameManager.skins[0].logo, end.p1Logo.sprite);
		Assert.Equal(GameManager.currentIASkin.logo, end.p2Logo.sprite);
		// goalsText shows player one's own goals.
		Assert.Equal(p1.ToString(), end.goalsText.text);
		Assert.Equal(coins.ToString(), end.coinsText.text);
		Assert.Equal(fans.ToString(), end.fansText.text);
		Assert.Equal(symbol, end.fansSymbol.sprite.name);
		Assert.Equal(coins, GameManager.coins);
		// With 10 coins and 1 ring per goal of difference, rings equal coins/10.
		Assert.Equal(coins / 10, GameManager.rings);
		Assert.Equal(fans, GameManager.fans);
		Assert.False(end.packImage.transform.parent.gameObject.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData(2, 1, 1, 2)]
	[InlineData(0, 3, 0, 1)]
	public void WinnerCarAndTeamAreTheWinnersOnes(int p1, int p2, int car, int team) {
		// Player two drives car 0 and team 1, while player one's selected car has index 1 and skin
		// index 2. A 2-1 result shows car 1 and team 2; a 0-3 result shows car 0 and team 1.
		GameGlobalsSoccer.p1Points = p1;
		GameGlobalsSoccer.p2Points = p2;
		GameGlobalsSoccer.carModelSelectedNumberPlayer2 = 0;
		GameGlobalsSoccer.teamSelectedNumberPlayer2 = 1;
		CarInfo mine = ScriptableObject.CreateInstance<CarInfo>();
		mine.index = 1;
		mine.selectedAtStart = true;
		SkinInfo skin = ScriptableObject.CreateInstance<SkinInfo>();
		skin.index = 2;
		skin.selectedAtStart = true;
		GameManager.cars.Add(mine);
		GameManager.skins.Add(skin);
		Func<string, GameObject> hidden = name => {
			GameObject go = Make(name);
			go.SetActive(false);
			return go;
		};
		WinnerCar winnerCar = Make<WinnerCar>("WinnerCar");
		winnerCar.carsModels = new[] { hidden("Car0"), hidden("Car1") };
		GameObject podium = hidden("Podium");
		WinnerTeam winnerTeam = Make<WinnerTeam>("WinnerTeam", podium);
		winnerTeam.teams = new[] { hidden("Team0"), hidden("Team1"), hidden("Team2") };
		winnerCar.ShowWinnerCar();
		// WinnerTeam sits under the podium, which is enabled only after ShowWinnerCar; the active
		// team is checked after that.
		podium.SetActive(true);
		Assert.True(winnerCar.carsModels[car].activeSelf);
		Assert.Equal(team, Array.FindIndex(winnerTeam.teams, t => t.activeSelf));
	}
}
