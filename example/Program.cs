// One soccer match on the engine stand-in. The engine's part only: the scene assets and objects, the loop, the
// touch and triggers the physics engine would report; it prints the labels the player sees as they change.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	static readonly List<CarInfo> cars = new List<CarInfo>();
	static readonly List<SkinInfo> skins = new List<SkinInfo>();
	static readonly BoosterInfo booster = ScriptableObject.CreateInstance<BoosterInfo>();
	/// <summary>
	/// Last value Show recorded for each label name; null marks a label that is hidden or empty.
	/// </summary>
	static readonly Dictionary<string, string> shown = new Dictionary<string, string>();

	static void Main() {
		EngineHost.Reset(false);
		// Twenty passes give four cars, made at i = 0, 5, 10 and 15, and five skins per car; for i
		// = 7 the skin is skin7, slot 2 of cars[1], named Car 2.
		for (int i = 0; i < 20; i++) {
			if (i % 5 == 0) {
				CarInfo car = ScriptableObject.CreateInstance<CarInfo>();
				car.id = "Car " + (cars.Count + 1);
				car.index = cars.Count;
				car.selectedAtStart = i == 0;
				cars.Add(car);
			}
			// Team t of car c sits at 5 * c + t.
			SkinInfo skin = ScriptableObject.CreateInstance<SkinInfo>();
			skin.car = cars[i / 5];
			skin.id = "skin" + i;
			skin.index = i % 5;
			skins.Add(skin);
		}
		booster.id = "common";
		booster.hours = 3;

		// The menu's GameManager copies these lists into GameManager's static lists in its Awake;
		// being static, those lists outlast the switch to the Game scene.
		EngineHost.RegisterScene("MainMenu", Menu);
		EngineHost.RegisterScene("Game", Match);
		EngineHost.OpenScene("MainMenu");
		EngineHost.Step();
		// The player taps Play.
		SceneManager.LoadScene("Game");

		// Runs for up to 10 s until the match's score panel is active; the first test covers the
		// moment before the match manager exists.
		Play(() => GameManagerSoccer.instance && GameManagerSoccer.instance.scorePanel.activeSelf, 10f);
		Play(() => false, 25f);
		GameManagerSoccer gm = GameManagerSoccer.instance;
		Console.WriteLine(Stamp() + "The player's car hits the ball into the far goal.");
		// This and the loop below do the physics engine's part: first the collision with the
		// player's car, then the two triggers in the order the ball crosses them, PreGoal before
		// GoalP2.
		gm.ballGo.SendMessage("OnCollisionEnter", new Collision(gm.playerCar));
		foreach (string trigger in new[] { "PreGoal", "GoalP2" }) {
			GameObject.FindGameObjectWithTag(trigger).SendMessage("OnTriggerEnter", gm.ballGo.GetComponent<Collider>());
		}
		// The goal replay's animation event reloads the scene.
		Play(() => false, 5f);
		gm.ReloadScene();
		// Waits up to 300 s for the end panel's rewards line to be recorded, then 3 s more so that
		// later label changes still print.
		Play(() => shown.ContainsKey("Rewards"), 300f);
		Play(() => false, 3f);
		Console.WriteLine("Totals: " + GameManager.coins + " coins, " + GameManager.rings + " rings, " + GameManager.fans + " fans");
		foreach (string error in EngineHost.Errors) {
			Console.Error.WriteLine("Script error: " + error);
		}
	}

	static void Play(Func<bool> until, float seconds) {
		// Watch runs before each test of the condition, so label changes are caught at every
		// check.
		EngineHost.RunUntil(() => { Watch(); return until(); }, seconds);
	}

	static void Watch() {
		GameManagerSoccer gm = GameManagerSoccer.instance;
		EndPanelSetter end = UnityEngine.Object.FindObjectOfType<EndPanelSetter>();
		if (gm) {
			Text clock = gm.matchTime;
			bool red = clock.color.Equals(Color.red);
			Show("Countdown", gm.timeToStart, gm.timeToStart.text);
			// The clock every 5 s, and every second once red.
			Show("Clock", clock, clock.text + (red ? " (red)" : ""), red || clock.text.EndsWith("0") || clock.text.EndsWith("5"));
			Show("Score", gm.p1PointsLabel, gm.p1PointsLabel.text + " - " + gm.p2PointsLabel.text);
		}
		if (end) {
			Show("End panel", end.titleText, end.titleText.text + "  " + end.p1Result.text + " - " + end.p2Result.text);
			Show("Rewards", end.coinsText, end.coinsText.text + " coins, " + end.fansText.text + " fans, " + end.goalsText.text
				+ " goals to the pack" + (end.packImage.gameObject.activeInHierarchy ? ", a booster" : ""));
		}
	}

	// Prints a label when it shows or changes.
	static void Show(string what, Text label, string value, bool print = true) {
		string last;
		shown.TryGetValue(what, out last);
		// A hidden or blank label counts as null, so it is recorded as gone, and its next
		// appearance prints even when print is false.
		value = label.gameObject.activeInHierarchy && label.text != "" ? value : null;
		if (value != last) {
			shown[what] = value;
			// Every change is recorded, but it prints only when print is set or the label was gone
			// before; a clock going from 1:25 to 1:24 is stored silently, while 1:20 prints.
			if (value != null && (print || last == null)) {
				Console.WriteLine(Stamp() + what + ": " + value);
			}
		}
	}

	static string Stamp() { return string.Format("{0,6:0.00}s  ", Time.time); }

	static GameObject Go(string name, GameObject parent = null, bool active = true, string tag = "Untagged") {
		GameObject go = new GameObject(name);
		// With false the child keeps its local placement rather than its world one; a null parent
		// leaves the object at the root.
		go.transform.SetParent(parent ? parent.transform : null, false);
		go.tag = tag;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null, string tag = "Untagged") where T : Component {
		return Go(name, parent, true, tag).AddComponent<T>();
	}

	static void Menu() {
		GameManager gm = Add<GameManager>("GameManager");
		gm.carsList = cars;
		gm.skinsList = skins;
		gm.boostersList = new List<BoosterInfo> { booster };
		gm.championshipsList = new List<ChampionshipInfo> { ScriptableObject.CreateInstance<ChampionshipInfo>() };
		Add<Adman>("Adman");
		Add<GameServicesManager>("GameServicesManager");
	}

	static void Match() {
		Add<EventManager>("EventManager");
		foreach (string tag in new[] { "MainCamera", "StartPosP1", "StartPosP2", "StartPosBall", "BallCircle",
			"GoalP1", "GoalP2", "PreGoal" }) {
			// Each object is named and tagged after the same string; PreGoal, GoalP1 and GoalP2
			// contain Goal and so get a Goal script, and Main finds PreGoal and GoalP2 by these
			// tags.
			GameObject go = Go(tag, null, true, tag);
			if (tag.Contains("Goal")) {
				go.AddComponent<Goal>();
			}
		}
		RewardManager rm = Add<RewardManager>("RewardManager");
		rm.commonBooster = booster;
		rm.commonRate = 100;
		rm.coinsFactor = 100;
		rm.ringsFactor = 2;
		rm.fansFactor = 50;
		Add<GoalRewardManager>("GoalPack");
		GameObject balls = Go("Balls");
		for (int i = 0; i < 3; i++) {
			GameObject ball = Go("Ball" + i, balls, true, "Ball");
			ball.AddComponent<Rigidbody>();
			ball.AddComponent<Collider>();
			ball.AddComponent<MeshRenderer>();
			ball.AddComponent<Ball>();
		}
		balls.AddComponent<BallSelector>();

		GameManagerSoccer gms = Add<GameManagerSoccer>("GameManagerSoccer");
		gms.playerCar = Car("Player");
		gms.playerCar2 = Car("Player2");
		gms.cpuCar = Car("CarAI");
		gms.cpuCar2 = Car("CarAI2");
		gms.cFreak = Go("ControlFreak");
		Go("MobileInputSoccer");
		foreach (string fx in new[] { "goalFxP1", "goalFxP2", "preGoalCamera", "goalCameraP1", "goalCameraP2" }) {
			// These fields are set by name through reflection, each to a new inactive object; a
			// name with no such public field makes GetField return null and the call throw.
			typeof(GameManagerSoccer).GetField(fx).SetValue(gms, Go(fx, null, false));
		}
		gms.goalP1ExplosionPoint = Go("ExplosionP1").transform;
		gms.goalP2ExplosionPoint = Go("ExplosionP2").transform;
		GameObject canvas = Go("Canvas");
		gms.timeToStart = Add<Text>("TimeToStart", Go("CountdownPanel", canvas));
		// The inactive score panel is stored first, then Fill hangs the manager's still-empty text
		// and image fields beneath it.
		Fill(gms, gms.scorePanel = Go("ScorePanel", canvas, false));
		EndPanelSetter end = Add<EndPanelSetter>("EndPanelSetter", canvas);
		end.endPanel = gms.endGamePanel = Go("EndPanel", canvas, false);
		// packImage is set before Fill, and Fill skips fields that are already set, so the pack
		// image keeps its frame as parent.
		end.packImage = Add<Image>("Pack", Go("PackFrame", end.endPanel));
		Fill(end, end.endPanel);
		gms.winnerCarObject = Add<WinnerCar>("WinnerCar");
		gms.winnerCarObject.carsModels = cars.ConvertAll(c => Go(c.id, gms.winnerCarObject.gameObject, false)).ToArray();
	}

	// Links each unset text and image to a new object, as the scene file does.
	static void Fill(Component script, GameObject parent) {
		foreach (FieldInfo f in script.GetType().GetFields()) {
			// Only public fields typed as Graphic or a subclass and still null get a new child
			// carrying a component of exactly that field type.
			if (typeof(Graphic).IsAssignableFrom(f.FieldType) && f.GetValue(script) == null) {
				f.SetValue(script, Go(f.Name, parent).AddComponent(f.FieldType));
			}
		}
	}

	// A car as its prefab holds it: a model per car; the selector shows one.
	static GameObject Car(string tag) {
		GameObject root = Go(tag, null, true, tag);
		Transform[] models = new Transform[cars.Count];
		for (int i = 0; i < models.Length; i++) {
			GameObject model = Go(cars[i].id, root);
			vehicleController vc = model.AddComponent<vehicleController>();
			vc.rbody = model.AddComponent<Rigidbody>();
			vc.physicsBody = model;
			model.AddComponent<AudioSource>();
			model.AddComponent<AdditionalControls>();
			// Every car but the player's gets a CarAI that stays still; Player2 is marked as the
			// player's ally.
			if (tag != "Player") {
				CarAI ai = model.AddComponent<CarAI>();
				ai.dontMove = true;
				ai.isAlly = tag == "Player2";
			}
			models[i] = model.transform;
		}
		// carArray is not public, so reflection fills it with one model per car, in the order of
		// cars.
		typeof(CarSelector).GetField("carArray", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(root.AddComponent<CarSelector>(), models);
		return root;
	}
}
