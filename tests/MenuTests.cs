/*
 * Covers the options, team picker, pause, sound, crowd and scene-loading scripts. Tests seed
 * PlayerPrefs and the static GameGlobalsSoccer fields, build an options panel, a team picker or a
 * crowd around a ball, then check what the scripts read back, save or load. Scene changes go
 * through scenes registered on the engine host, so the active scene's name and a build counter
 * show which scene was loaded. Restart between runs checks that saved choices persist.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World
{
	static Slider Slide(GameObject p, float min, float max) {
		Slider s = Make<Slider>("Slider", p);
		s.minValue = min;
		s.maxValue = max;
		return s;
	}

	/// <summary>
	/// Builds an options panel with four dropdowns, a mass slider from 1 to 100, an AI accuracy
	/// slider from 0 to 45 and three labels.
	/// </summary>
	static OptionsManager Options() {
		OptionsManager o = null;
		EngineHost.Build(() => {
			o = Make<OptionsManager>("Options");
			GameObject p = o.gameObject;
			o.gameType = Make<Dropdown>("Type", p);
			o.car = Make<Dropdown>("Car", p);
			o.team = Make<Dropdown>("Team", p);
			o.ball = Make<Dropdown>("Ball", p);
			o.massValue = Slide(p, 1, 100);
			o.aiAccuracy = Slide(p, 0, 45);
			o.aiValueLabel = Make<Text>("Ai", p);
			o.fpsValueLabel = Make<Text>("Fps", p);
			o.massValueLabel = Make<Text>("Mass", p);
		});
		return o;
	}

	[Fact]
	public void OptionsShowSavedChoicesAndSaveNewOnes() {
		PlayerPrefs.SetInt("TeamSelected", 3);
		PlayerPrefs.SetInt("MassValueSelected", 40);
		PlayerPrefs.SetInt("AiAccuracy", 10);
		OptionsManager o = Options();
		Assert.Equal(3, o.team.value);
		Assert.Equal("40", o.massValueLabel.text);
		// A saved accuracy of 10 shows as 45 - 10 = 35 on the slider; moving the slider to 30
		// saves 45 - 30 = 15, while the label shows 30.
		Assert.Equal(35f, o.aiAccuracy.value);
		o.car.value = 2;
		o.aiAccuracy.value = 30;
		o.SaveCarAndTeam();
		Assert.Equal(2, PlayerPrefs.GetInt("CarModelSelected"));
		Assert.Equal(15, PlayerPrefs.GetInt("AiAccuracy"));
		Assert.Equal("30", o.aiValueLabel.text);
	}

	// The managers read the mode and mass from GameGlobalsSoccer; a new contest starts from its first kick.
	[Theory]
	[InlineData(0, "Game", 2)]
	[InlineData(1, "FreeKickContest", -1)]
	public void PlayLoadsTheChosenModeWithItsMass(int type, string scene, int point) {
		GameGlobalsSoccer.currentFreeKickPoint = 2;
		GameGlobalsSoccer.isPlayerOneTurn = false;
		OptionsManager o = Options();
		o.gameType.value = type;
		o.massValue.value = 60;
		o.Play();
		EngineHost.Step();
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
		Assert.Equal(type, GameGlobalsSoccer.gameTypeNumber);
		Assert.Equal(60, GameGlobalsSoccer.massValue);
		// A normal game keeps the free kick point at 2 and player one's turn false; the contest
		// resets the point to -1 and gives player one the turn.
		Assert.Equal(point, GameGlobalsSoccer.currentFreeKickPoint);
		Assert.Equal(type > 0, GameGlobalsSoccer.isPlayerOneTurn);
	}

	/// <summary>
	/// Adds two cars and ten skins named skin0..skin9, gives the picker the first five as
	/// caddySkins, and returns its panel, which starts inactive.
	/// </summary>
	static GameObject TeamPicker(out SelectTeamFirstTime s) {
		SelectTeamFirstTime t = null;
		GameObject panel = null;
		for (int i = 0; i < 10; i++) {
			if (i < 2) {
				GameManager.cars.Add(ScriptableObject.CreateInstance<CarInfo>());
			}
			SkinInfo k = ScriptableObject.CreateInstance<SkinInfo>();
			k.id = "skin" + i;
			GameManager.skins.Add(k);
		}
		EngineHost.Build(() => {
			Make<AnalyticsManager>("Analytics");
			t = Make<SelectTeamFirstTime>("SelectTeam");
			t.caddySkins = GameManager.skins.GetRange(0, 5);
			panel = Make("Panel", t.gameObject);
			panel.SetActive(false);
		});
		s = t;
		return panel;
	}

	[Fact]
	public void FirstTeamPickedUnlocksItForEveryCarAndIsNotAskedAgain() {
		SelectTeamFirstTime s;
		Assert.True(TeamPicker(out s).activeSelf);
		// Picking a team without accepting saves nothing, so after Restart the panel is shown
		// again.
		s.FirstTimeTeamSelected(1);
		Restart();
		Assert.True(TeamPicker(out s).activeSelf);
		s.FirstTimeTeamSelected(2);
		// Accepting team 2 hides the picker and selects and unlocks skin 2; after Restart the
		// panel stays hidden and skin 7, five past skin 2, is unlocked too.
		s.AcceptSelectedTeam();
		Assert.False(s.gameObject.activeSelf);
		Assert.True(GameManager.skins[2].selected);
		Assert.True(GameManager.skins[2].unlocked);
		Assert.Empty(EngineHost.Errors);
		Restart();
		Assert.False(TeamPicker(out s).activeSelf);
		Assert.True(GameManager.skins[2].selected);
		Assert.True(GameManager.skins[7].unlocked);
	}

	[Fact]
	public void AcceptWithoutATeamIsRefused() {
		SelectTeamFirstTime s;
		GameObject panel = TeamPicker(out s);
		// With no team picked, accept leaves the panel up, unlocks nothing and writes no
		// FirstTeamSelected key.
		s.AcceptSelectedTeam();
		Assert.True(panel.activeInHierarchy);
		Assert.False(GameManager.skins[0].unlocked);
		Assert.Equal(-1, PlayerPrefs.GetInt("FirstTeamSelected", -1));
	}

	[Theory]
	[InlineData("Retry", "Game", 2)]
	[InlineData("Menu", "MainMenu", 1)]
	public void PauseStopsTimeAndEachButtonRestoresIt(string button, string scene, int builds) {
		int built = 0;
		PauseButtons b = null;
		EngineHost.RegisterScene("Game", () => {
			built++;
			b = Make<PauseButtons>("Buttons");
			Make<PauseManager>("Pause").pausePanel = Make("PausePanel");
			PauseManager.instance.pausePanel.SetActive(false);
		});
		EngineHost.RegisterScene("MainMenu", () => { });
		EngineHost.OpenScene("Game");
		b.Pause();
		Assert.True(PauseManager.instance.pausePanel.activeSelf);
		Assert.True(Time.timeScale < 0.01f);
		b.Resume();
		Assert.False(PauseManager.instance.pausePanel.activeSelf);
		b.Pause();
		GameGlobalsSoccer.currentTime = 115;
		GameGlobalsSoccer.currentFreeKickPoint = 1;
		GameGlobalsSoccer.isPlayerOneTurn = false;
		typeof(PauseButtons).GetMethod(button).Invoke(b, null);
		EngineHost.Step();
		Assert.Equal(0, GameGlobalsSoccer.currentTime);
		Assert.Equal(-1, GameGlobalsSoccer.currentFreeKickPoint);
		Assert.True(GameGlobalsSoccer.isPlayerOneTurn);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
		Assert.Equal(builds, built);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SoundOptionsShowMixerLevelsAndSaveSliderMoves() {
		AudioMixer fx = new AudioMixer(), music = new AudioMixer();
		fx.SetFloat("SoundFxVol", -10);
		music.SetFloat("MusicVol", -15);
		SoundOptions s = null;
		EngineHost.Build(() => {
			s = Make<SoundOptions>("Sound");
			s.soundFxMixer = fx;
			s.musicMixer = music;
			s.musicSlider = Slide(s.gameObject, -80, 20);
			s.soundFxSlider = Slide(s.gameObject, -80, 20);
		});
		// The sliders read the mixer levels on start; moving the music slider writes the mixer's
		// MusicVol and the MusicVolValue pref.
		Assert.Equal(-10f, s.soundFxSlider.value);
		Assert.Equal(-15f, s.musicSlider.value);
		s.musicSlider.value = -30;
		float v;
		music.GetFloat("MusicVol", out v);
		Assert.Equal(-30f, v);
		Assert.Equal(-30f, PlayerPrefs.GetFloat("MusicVolValue"));
	}

	[Fact]
	public void InGameMusicPlaysItsTrackAtSavedVolumeAndRepicksAfterMatch() {
		PlayerPrefs.SetFloat("MusicVolValue", -30);
		PlayerPrefs.SetInt("InGameMusic", 1);
		AudioMixer fx = new AudioMixer(), music = new AudioMixer();
		fx.SetFloat("SoundFxVol", -10);
		AudioSource[] tracks = new AudioSource[2];
		EngineHost.Build(() => {
			Make<EventManager>("Events");
			InGameMusic m = Make<InGameMusic>("Music");
			m.musicMixer = music;
			m.soundFxMixer = fx;
			tracks[0] = Make<AudioSource>("A", m.gameObject);
			tracks[1] = Make<AudioSource>("B", m.gameObject);
		});
		float v;
		music.GetFloat("MusicVol", out v);
		Assert.Equal(-30f, v);
		fx.GetFloat("SoundFxVol", out v);
		Assert.Equal(-10f, v);
		// InGameMusic 1 picks the second track; ending a match sets the pref to -1 so the next
		// match picks again.
		Assert.True(tracks[1].isPlaying && !tracks[0].isPlaying);
		EventManager.instance.OnMatchEndedTriggerEvent(1, 0);
		Assert.Equal(-1, PlayerPrefs.GetInt("InGameMusic"));
	}

	/// <summary>
	/// Builds a dormant match manager of the given game type, a ball under a BallSelector and a
	/// crowd with one claps and one boos source, then has a Player-tagged car touch the ball.
	/// </summary>
	static AudioSource[] Crowd(int gameType) {
		AudioSource[] s = new AudioSource[2];
		GameObject ball = null;
		EngineHost.Build(() => {
			GameObject gm = Make("Soccer");
			gm.SetActive(false);
			GameManagerSoccer.instance = gm.AddComponent<GameManagerSoccer>();
			GameManagerSoccer.instance.gameType = gameType;
			Make("BallCircle").tag = "BallCircle";
			Make<EventManager>("Events");
			ball = Make<Rigidbody>("Ball", Make<BallSelector>("Balls").gameObject).gameObject;
			ball.tag = "Ball";
			ball.AddComponent<Collider>();
			ball.AddComponent<Ball>();
			Audience a = Make<Audience>("Crowd");
			a.audienceLoopSounds = new AudioSource[0];
			a.audienceClapsSounds = new[] { s[0] = Make<AudioSource>("Claps") };
			a.audienceBoosSounds = new[] { s[1] = Make<AudioSource>("Boos") };
		});
		BallSelector.instance.ActiveBall();
		ball.SetActive(true);
		GameObject car = Make("Car");
		car.tag = "Player";
		ball.SendMessage("OnCollisionEnter", new Collision(car));
		return s;
	}

	[Theory]
	[InlineData(0, "GoalP2", 0)]
	[InlineData(0, "GoalP1", 1)]
	[InlineData(1, "GoalP1", 0)]
	public void CrowdClapsOrBoosAGoal(int gameType, string goal, int sound) {
		AudioSource[] s = Crowd(gameType);
		GameObject g = Make<Goal>(goal).gameObject;
		g.tag = goal;
		g.SendMessage("OnTriggerEnter", GameObject.FindGameObjectWithTag("Ball").GetComponent<Collider>());
		Assert.True(s[sound].isPlaying && !s[1 - sound].isPlaying);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData(0, 1, 1, 0)]
	[InlineData(0, 0, 1, 1)]
	[InlineData(1, 0, 0, 1)]
	public void CrowdClapsOrBoosTheEndOfAMatch(int gameType, int p1, int p2, int sound) {
		AudioSource[] s = Crowd(gameType);
		EventManager.instance.OnMatchEndedTriggerEvent(p1, p2);
		Assert.True(s[sound].isPlaying && !s[1 - sound].isPlaying);
	}

	[Fact]
	public void LoadNextLoadsItsSceneAfterItsDelay() {
		EngineHost.Build(() => Make<LoadNext>("Next").sceneName = "MainMenu");
		EngineHost.Run(0.4f);
		// The load happens between 0.4 s and 0.6 s; before it, the active scene name is empty.
		Assert.Equal("", SceneManager.GetActiveScene().name);
		EngineHost.Run(0.2f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData(false, "Splash")]
	[InlineData(true, "Game")]
	public void AdmanCheckerSendsBackToSceneZeroWithoutAdman(bool adman, string scene) {
		EngineHost.RegisterScene("Splash", () => { });
		EngineHost.RegisterScene("Game", () => {
			if (adman) {
				Make<Adman>("Adman");
			}
			Make<AdmanChecker>("Checker");
		});
		EngineHost.OpenScene("Game");
		EngineHost.Step();
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void FpsShowsCurrentRateAndKeepsTheMax() {
		Text t = Make<Text>("Fps");
		t.gameObject.AddComponent<FPS>();
		Time.timeScale = 0.5f;
		// 0.6 s at half speed sets the max, then a second at normal speed sets the current rate;
		// the text is "Max: " followed by max and current on separate lines.
		EngineHost.Run(0.6f);
		Time.timeScale = 1f;
		EngineHost.Run(1f);
		// A 0.02 s frame reads 50 fps, 100 at half speed (up to a frame of rounding and carried overshoot).
		Assert.StartsWith("Max: ", t.text);
		string[] fps = t.text.Substring(5).Split('\n');
		Assert.InRange(int.Parse(fps[0]), 99, 100);
		Assert.InRange(int.Parse(fps[1]), 45, 50);
	}
}
