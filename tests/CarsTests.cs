/*
 * Exercises the car, ball, camera and control scripts inside a stepped engine host. Helpers build
 * each scene piece by piece: a dormant match manager, a car with a rigidbody and its driver
 * script, balls under a selector, and models and team skins set through private fields. Each test
 * then steps frames or runs seconds and asserts the resulting velocities, enabled states and
 * manager fields. The manager is made before the cars so their scripts find
 * GameManagerSoccer.instance when they wake, and Items fills the static car and skin lists before
 * any selection by id. Most tests end by requiring EngineHost.Errors to be empty, so an error
 * logged during the steps fails them.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Cars, ball, cameras and controls.</summary>
public class CarsTests : World
{
	// The match manager the car scripts read; it stays asleep (its own flow is tested with the matches).
	static GameManagerSoccer Manager() {
		GameObject go = Make("GameManagerSoccer");
		go.SetActive(false);
		// The static instance is assigned by hand because the component never wakes on its own,
		// and the car scripts read GameManagerSoccer.instance.
		return GameManagerSoccer.instance = go.AddComponent<GameManagerSoccer>();
	}

	// A car on its four wheels as the prefab holds it; T (the driver script) wakes last.
	static vehicleController Car<T>(string tag) where T : Component {
		GameObject go = Make("Car");
		go.tag = tag;
		vehicleController vc = go.AddComponent<vehicleController>();
		vc.rbody = go.AddComponent<Rigidbody>();
		vc.rbody.mass = 1000f;
		vc.physicsBody = go;
		vc.tiresOnGround = 4;
		// The AudioSource is needed because tests read its pitch, which follows the throttle as 1
		// + inputY (0.5 gives 1.5).
		go.AddComponent<AudioSource>();
		go.AddComponent<T>();
		return vc;
	}

	/// <summary>
	/// Presses a key and advances one frame so the scripts' input checks run with it.
	/// </summary>
	static void Press(KeyCode key) {
		EngineHost.KeyDown(key);
		EngineHost.Step();
	}

	/// <summary>
	/// Compares each axis to three decimal places, since rotations and normalised directions carry
	/// float error.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) {
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(expected.z, actual.z, 3);
	}

	// One jump of 100000 on a 1000 mass body adds 2 to the upward speed.
	[Fact]
	public void PlayerCar_JumpsTwiceBrakesAndReportsFirstMove() {
		GameManagerSoccer gm = Manager();
		vehicleController vc = Car<AdditionalControls>("Player");
		EngineHost.Step();
		vc.inputY = 0.5f;
		// The first F lands with four tires down, a ground jump.
		Press(KeyCode.F);
		// With no tires down, the next two presses are in the air; the three presses together
		// leave the upward speed at 4, two jumps' worth.
		vc.tiresOnGround = 0;
		Press(KeyCode.F);
		Press(KeyCode.F);
		Assert.Equal(4f, vc.rbody.velocity.y, 3);
		// Throttle input is what flips the manager's startToMove flag.
		Assert.True(gm.startToMove);
		Assert.Equal(1.5f, vc.GetComponent<AudioSource>().pitch, 3);
		Press(KeyCode.S);
		Assert.True(vc.brakesON);
		EngineHost.KeyUp(KeyCode.S);
		EngineHost.Step();
		Assert.False(vc.brakesON);
		// Physics at half the frame rate: a key seen on a frame with no physics step still counts.
		Time.fixedDeltaTime = 0.04f;
		Press(KeyCode.S);
		Assert.True(vc.brakesON);
		Assert.Empty(EngineHost.Errors);
	}

	// On three tires the car is airborne: two air jumps, the third refused.
	[Fact]
	public void Jump_GroundedOnlyOnFourTires() {
		vehicleController vc = Car<AdditionalControls>("Player");
		vc.tiresOnGround = 3;
		// One step lets AdditionalControls wake before Jump is called directly, with no key input.
		EngineHost.Step();
		for (int i = 0; i < 3; i++) {
			vc.GetComponent<AdditionalControls>().Jump();
		}
		Assert.Equal(4f, vc.rbody.velocity.y, 3);
	}

	// Taps before the player car is up are refused; afterwards they jump, switch to the ball camera and brake.
	[Fact]
	public void MobileButtons_JumpAndChangeCameraOnceCarIsUp() {
		GameManagerSoccer gm = Manager();
		vehicleController vc = Car<AdditionalControls>("Player");
		Camera carCam = Make<Camera>("CarCamera", vc.gameObject);
		Camera ballCam = Make<Camera>("BallCamera", vc.gameObject);
		vc.gameObject.AddComponent<ChangeCameraTarget>();
		Button jump = Make<Button>("Jump"), change = Make<Button>("ChangeCamera");
		MobileBrakeButton brake = Make<MobileBrakeButton>("Brake");
		EngineHost.Build(() => {
			MobileInputButtonsManager mb = Make<MobileInputButtonsManager>("MobileInputSoccer");
			mb.btnJump = jump;
			mb.btnChangeCamera = change;
			mb.btnBrake = brake;
		});
		// Two steps pass with no playerCar set on the manager, so the taps below must change
		// nothing.
		EngineHost.Step(2);
		jump.onClick.Invoke();
		change.onClick.Invoke();
		Assert.Equal(0f, vc.rbody.velocity.y);
		Assert.False(ballCam.enabled);
		// Registering the car as playerCar is what lets the buttons act after the next steps.
		gm.playerCar = vc.gameObject;
		EngineHost.Step(2);
		jump.onClick.Invoke();
		change.onClick.Invoke();
		// One ground jump gives 2 upward, and the camera button turns the ball camera on and the
		// car camera off.
		Assert.Equal(2f, vc.rbody.velocity.y, 3);
		Assert.True(ballCam.enabled);
		Assert.False(carCam.enabled);
		// Brake follows pointer down and up, holding only while pressed; null event data is enough
		// for these handlers.
		brake.OnPointerDown(null);
		Assert.True(vc.brakesON);
		brake.OnPointerUp(null);
		Assert.False(vc.brakesON);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ControlType_AskedFirstTimeOnlyAndApplied() {
		GameManagerSoccer gm = Manager();
		SelectControl select = null;
		ControlsManager controls = null;
		// The same scene builder runs twice so the second run, after Restart, sees the same layout
		// and only the saved choice differs.
		System.Action scene = () => EngineHost.Build(() => {
			Make<EventManager>("EventManager");
			controls = Make<ControlsManager>("Controls");
			for (int i = 0; i < 3; i++) {
				Make("Control" + i, controls.gameObject);
			}
			select = Make<SelectControl>("SelectControl");
			// The picker child starts inactive; SelectControl shows it on the first run and leaves
			// it hidden once a choice is saved.
			Make("Picker", select.gameObject).SetActive(false);
		});
		scene();
		Assert.True(select.transform.GetChild(0).gameObject.activeSelf);
		// Choosing index 2 and accepting hides the selector, activates the third control, turns
		// the first off and stores the third on gm.cFreak.
		select.ControlSelected(2);
		select.AcceptSelectedControl();
		Assert.False(select.gameObject.activeSelf);
		Assert.Same(controls.transform.GetChild(2).gameObject, gm.cFreak);
		Assert.False(controls.transform.GetChild(0).gameObject.activeSelf);
		// After Restart the manager is made again, and the saved choice must still apply with no
		// question asked.
		Restart();
		gm = Manager();
		scene();
		Assert.False(select.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(controls.transform.GetChild(2).gameObject.activeSelf);
		Assert.Same(controls.transform.GetChild(2).gameObject, gm.cFreak);
	}

	// The AI starts at the origin facing +z; the opponents' goal is goalP2.
	static vehicleController AiScene(float ballX, float ballZ, float ballSpeedX, float goalZ) {
		GameManagerSoccer gm = Manager();
		gm.goalP1 = Make("GoalP1");
		gm.goalP2 = Make("GoalP2");
		gm.goalP2.transform.position = new Vector3(0f, 0f, goalZ);
		Rigidbody ball = Make<Rigidbody>("Ball");
		// A kinematic ball is not moved by physics, so it stays where the test puts it while its
		// velocity still feeds the prediction.
		ball.isKinematic = true;
		ball.transform.position = new Vector3(ballX, 0f, ballZ);
		ball.velocity = new Vector3(ballSpeedX, 0f, 0f);
		gm.ballGo = ball.gameObject;
		vehicleController vc = Car<CarAI>("CarAI");
		// One step lets CarAI wake and make its first decision.
		EngineHost.Step();
		return vc;
	}

	[Fact]
	public void CarAI_SteersTowardPredictedBall() {
		vehicleController vc = AiScene(0f, 20f, 50f, 100f);
		// 0.2 s ahead the ball is at x 10, z 20: 26.6 degrees to the right.
		Assert.Equal(0.447f, vc.inputX, 3);
		// The normalised direction (10, 20) / 22.36 gives (0.447, 0.894), used as steering and
		// throttle; pitch is 1 + 0.894.
		Assert.Equal(0.894f, vc.inputY, 3);
		Assert.Equal(1.894f, vc.GetComponent<AudioSource>().pitch, 3);
		Assert.True(GameManagerSoccer.instance.isCpuCarUp);
		// Turned toward +x at (-100, 0, 100) with its goal 100 ahead, it plans on a still ball ahead; at 3 units it jumps.
		vc.transform.position = new Vector3(-100f, 0f, 100f);
		vc.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		GameManagerSoccer.instance.goalP2.transform.position = new Vector3(0f, 0f, 100f);
		Transform ball = GameManagerSoccer.instance.ballGo.transform;
		ball.position = new Vector3(-50f, 0f, 100f);
		ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
		// 41 steps pass with the still ball 50 units ahead, too far to jump; then it is set 3
		// units ahead and one more step gives a single jump of 2.
		EngineHost.Step(41);
		ball.position = new Vector3(-97f, 0f, 100f);
		EngineHost.Step();
		Assert.Equal(2f, vc.rbody.velocity.y, 3);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// At (0, 5) with the goal ahead the car jumps; at (0, 7) the ball is too far; (4, 3) is also 5
	/// away but off to the side; with the goal at z -100 it does not jump.
	/// </summary>
	[Theory]
	[InlineData(0f, 5f, 100f, 2f)]
	[InlineData(0f, 7f, 100f, 0f)]
	[InlineData(4f, 3f, 100f, 0f)]
	[InlineData(0f, 5f, -100f, 0f)]
	public void CarAI_JumpsNearBallOnlyWithBallAndGoalAhead(float ballX, float ballZ, float goalZ, float speedUp) {
		vehicleController vc = AiScene(ballX, ballZ, 0f, goalZ);
		Assert.Equal(speedUp, vc.rbody.velocity.y, 3);
	}

	/// <summary>
	/// Fills the static lists with cars c0..c2 and skins s0..s2 whose index matches their position;
	/// tests that select by id rely on these.
	/// </summary>
	static void Items() {
		for (int i = 0; i < 3; i++) {
			CarInfo car = ScriptableObject.CreateInstance<CarInfo>();
			car.id = "c" + i;
			car.index = i;
			GameManager.cars.Add(car);
			SkinInfo skin = ScriptableObject.CreateInstance<SkinInfo>();
			skin.id = "s" + i;
			skin.index = i;
			GameManager.skins.Add(skin);
		}
	}

	// A car with three models and three team skins; the lights sit under the car.
	static GameObject[][] CarModels(string tag) {
		// sets[0] holds the models and sets[1] the team objects; both are filled inside Build and
		// returned for the assertions.
		GameObject[][] sets = { new GameObject[3], new GameObject[3] };
		EngineHost.Build(() => {
			GameObject car = Make("Car");
			car.tag = tag;
			Make("Lights", car);
			for (int i = 0; i < 3; i++) {
				sets[0][i] = Make("Model" + i, car);
				sets[1][i] = Make("Team" + i, car);
			}
			Transform[] models = System.Array.ConvertAll(sets[0], m => m.transform);
			// The private fields are set by reflection; CarSelector gets the models' transforms
			// and CarTeam the team objects.
			Set(car.AddComponent<CarSelector>(), "carArray", models);
			Set(car.AddComponent<CarTeam>(), "teamObj", sets[1]);
		});
		return sets;
	}

	/// <summary>
	/// Looks up a non-public instance field by name; a misspelt name yields a null FieldInfo and
	/// the SetValue call then throws.
	/// </summary>
	static void Set(object target, string field, object value) {
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>
	/// Requires the entry at index to be active and every other entry inactive.
	/// </summary>
	static void OnlyOn(GameObject[] set, int index) {
		for (int i = 0; i < set.Length; i++) {
			Assert.Equal(i == index, set[i].activeSelf);
		}
	}

	[Fact]
	public void MenuCar_ShowsChosenModelAndTeamAlone() {
		Items();
		// Car c1 and team 1 are saved before the menu opens, so the car wakes showing model 1 and
		// team 1.
		CarInfo.NotifySelectCar("c1");
		PlayerPrefs.SetInt("LastTeamSelected", 1);
		GameObject[][] sets = null;
		EngineHost.RegisterScene("MainMenu", () => sets = CarModels("Player"));
		EngineHost.OpenScene("MainMenu");
		OnlyOn(sets[0], 1);
		OnlyOn(sets[1], 1);
		CarInfo.NotifySelectCar("c2");
		// Selecting s0 switches the team object and also rewrites LastTeamSelected to 0, as
		// asserted below.
		SkinInfo.NotifySelectSkin("s0");
		EngineHost.Run(1f);
		OnlyOn(sets[0], 2);
		OnlyOn(sets[1], 0);
		Assert.Equal(0, PlayerPrefs.GetInt("LastTeamSelected"));
		Assert.Empty(EngineHost.Errors);
	}

	// Player cars show the selection; CPU cars the car and team rolled for player two.
	[Theory]
	[InlineData("Player", "playerCar", 1, 2)]
	[InlineData("Player2", "playerCar2", 1, 2)]
	[InlineData("CarAI", "cpuCar", 0, 1)]
	[InlineData("CarAI2", "cpuCar2", 0, 1)]
	public void MatchCar_RegisteredByTag(string tag, string field, int model, int team) {
		Items();
		CarInfo.NotifySelectCar("c1");
		SkinInfo.NotifySelectSkin("s2");
		// CPU cars show player two's team, 1, while player cars show skin s2's index, 2.
		GameGlobalsSoccer.teamSelectedNumberPlayer2 = 1;
		GameManagerSoccer gm = Manager();
		GameObject[][] sets = CarModels(tag);
		EngineHost.Step();
		OnlyOn(sets[0], model);
		OnlyOn(sets[1], team);
		System.Type t = typeof(GameManagerSoccer);
		Assert.Same(sets[0][model], t.GetField(field).GetValue(gm));
		// Builds the flag name from the field: playerCar2 gives isPlayerCar2Up and cpuCar gives
		// isCpuCarUp.
		Assert.Equal(true, t.GetField("is" + char.ToUpper(field[0]) + field.Substring(1) + "Up").GetValue(gm));
		Assert.Empty(EngineHost.Errors);
	}

	// Three balls under the selector and the ground circle, as the match scene holds them.
	static GameObject Balls() {
		// Tagged so it can be looked up by its tag.
		Make("BallCircle").tag = "BallCircle";
		GameObject holder = Make("Balls");
		for (int i = 0; i < 3; i++) {
			GameObject b = Make("Ball" + i, holder);
			b.AddComponent<Rigidbody>();
			b.AddComponent<MeshRenderer>();
			b.AddComponent<Ball>();
		}
		holder.AddComponent<BallSelector>();
		// ActiveBall returns the child chosen by GameGlobalsSoccer.ballTypeNumber (1 gives Ball1)
		// and leaves the rest inactive, so it is activated here before use.
		GameObject ball = BallSelector.instance.ActiveBall();
		ball.SetActive(true);
		return ball;
	}

	[Fact]
	public void Ball_ChosenActivatedTracksGroundAndCircle() {
		GameGlobalsSoccer.ballTypeNumber = 1;
		GameObject ball = Balls();
		Assert.Equal("Ball1", ball.name);
		Assert.False(ball.transform.parent.GetChild(0).gameObject.activeSelf);
		Rigidbody rb = ball.GetComponent<Rigidbody>();
		Assert.True(rb.isKinematic);
		// Activate hands the ball to physics and sets its mass to 10.
		BallSelector.instance.Activate();
		Assert.False(rb.isKinematic);
		Assert.Equal(10f, rb.mass);
		ball.transform.position = new Vector3(3f, 10f, 0f);
		// After 2 s the ground circle sits under the ball at x 3 with a scale of 2, and the
		// emissive colour has red and blue at 0.5.
		EngineHost.Run(2f);
		Transform circle = GameObject.FindGameObjectWithTag("BallCircle").transform;
		Assert.Equal(3f, circle.position.x, 3);
		Assert.Equal(2f, circle.localScale.x, 3);
		Color c = ball.GetComponent<MeshRenderer>().material.GetColor("_EmissiveColor");
		Assert.Equal(0.5f, c.r, 3);
		Assert.Equal(0.5f, c.b, 3);
		GameObject floor = Make("Floor");
		floor.tag = "Floor";
		// Leaving a Floor-tagged collider clears isGrounded, and entering one sets it again.
		ball.SendMessage("OnCollisionExit", new Collision(floor));
		Assert.False(ball.GetComponent<Ball>().isGrounded);
		ball.SendMessage("OnCollisionEnter", new Collision(floor));
		Assert.True(ball.GetComponent<Ball>().isGrounded);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData("CarAI2", "CarAI")]
	[InlineData("Untagged", "none")]
	public void Ball_ScorerIsSideOfCarRootTouched(string rootTag, string scorer) {
		GameObject ball = Balls();
		GameObject car = Make("Car");
		car.tag = rootTag;
		ball.SendMessage("OnCollisionEnter", new Collision(Make("Body", car)));
		Assert.Equal(scorer, BallSelector.instance.Goaler());
	}

	[Fact]
	public void ArrowAndCameras_PointAtTheBall() {
		GameManagerSoccer gm = Manager();
		gm.ballGo = Balls();
		gm.ballGo.transform.position = new Vector3(10f, 5f, 0f);
		GameObject car = Make("Car");
		GameObject carCam = Make("CarCamera", car), ballCam = Make("BallCamera", car);
		// The ball camera must end up at this point and face the ball on the flat: (10, 5, 0) -
		// (0, 5, -10) = (10, 0, 10), normalised (0.7071, 0, 0.7071).
		carCam.transform.position = new Vector3(0f, 5f, -10f);
		carCam.AddComponent<Camera>();
		carCam.AddComponent<cam>();
		ballCam.AddComponent<Camera>();
		ballCam.AddComponent<BallCamera>();
		car.AddComponent<ChangeCameraTarget>();
		GameObject arrow = Make("Arrow", car);
		Make("Sprite", arrow);
		arrow.AddComponent<Arrow>();
		EngineHost.Step();
		Assert.True(arrow.transform.GetChild(0).gameObject.activeSelf);
		// The ball at (10, 5, 0) seen from the car at the origin gives pure +x once its height is
		// dropped.
		Near(Vector3.right, arrow.transform.forward);
		Near(carCam.transform.position, ballCam.transform.position);
		Near(new Vector3(0.7071f, 0f, 0.7071f), ballCam.transform.forward);
		Assert.Empty(EngineHost.Errors);
	}
}
