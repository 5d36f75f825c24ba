/*
 * Drives a computer car toward the ball by setting a vehicleController's steering and throttle
 * inputs. A coroutine waits for either the soccer manager or the basketball-style manager and
 * pulls the ball, player car, goals and accuracy from it. Allies swap the two goals and use an
 * accuracy of 40. FixedUpdate recomputes steering only on some physics steps, reapplies the cached
 * inputs between them, and jumps when close to the ball while facing both the ball and aiGoal.
 */
using UnityEngine;
using System.Collections;

public class CarAI : MonoBehaviour {
	private Transform aiTrf;
	private Transform ballTrf;
	private GameObject ballObj;
	private Ball ball;
	private GameObject playerCar;
	private GameObject aiGoal, playerGoal;

	private vehicleController aiVC; 
	private Rigidbody aiRgb, ballRgb;
	private Vector2 ballForDist, aiCarForDist;
	private Vector3 aiCarVector;
	private Vector3 aiGoalVector;
	private Vector3 aiHeadToGoal;
	private float distBall, angleBall;
	private Vector3 vecFwd;		

	private float dotProductBall, dotProductGoal;
	private float crossProductBall, crossProductGoal;
	private Vector3 newDir;
	private Vector3 initialPos;
	private int steerDirBall = 1;	
	private bool isGoalAhead = true;
	private Vector3 destPoint = Vector3.zero;

	[Header ("Car Parameters")]
	public float steering;
	public bool dontMove;		//Stops vehicle. Useful when game ended

	private AudioSource engineSound;

	public int accuracy;  //The higher, the more efficient the AI is,but also more prone to oscillation problems and big changing steering

	//Jump
	private float jumpForce;
	private bool isGrounded;
	private int currentJump;
	private int maxJumps;
	
	private float x, z, k;
	
	[Tooltip ("Mark for player allies")]
	public bool isAlly;

	private int frameCount;
	private int lookAheadSteps;

	private float inpX, inpY;

	[Header ("AI Parameters")]
    //Detection
    public float aroundMinDistance = 70f;
    public float angleTolerance = 5f;
    public float positionTolerance = 0.1f;

    void Awake () {
		aiVC = GetComponent<vehicleController>();
		aiTrf = GetComponent<Transform>();
		engineSound = GetComponent<AudioSource>();
		initialPos = transform.position;
	}

	void OnEnable () {
		StartCoroutine (WaitForGameManager ());
	}

	IEnumerator WaitForGameManager () {
		// Either manager ends this wait; if both exist, the soccer path is taken.
		while (GameManagerSoccer.instance == null && GameManagerNBARL.instance == null) {
			yield return new WaitForEndOfFrame ();
		}

		if (GameManagerSoccer.instance == null) {
			while (GameManagerNBARL.instance.ball == null) {
				yield return new WaitForEndOfFrame ();
			}
			InitNBARL ();
			yield break;
		}

		while (GameManagerSoccer.instance.ballGo == null) {
			yield return new WaitForEndOfFrame ();
		}

		Init ();

	}

	void Init () {
		GameManagerSoccer gm = GameManagerSoccer.instance;
		InitFrom (gm.ballGo, gm.playerCar, gm.goalP1, gm.goalP2, gm.aiAccuracy);
		GameManagerSoccer.instance.isCpuCarUp = true;
    }

	// The basketball-style mode hands on its own ball, player car and goals.
	void InitNBARL () {
		GameManagerNBARL gm = GameManagerNBARL.instance;
		InitFrom (gm.ball, gm.playerCar, gm.goalP1, gm.goalP2, gm.aiAccuracy);
	}

	void InitFrom (GameObject ballGo, GameObject player, GameObject goalP1, GameObject goalP2, int aiAccuracy) {
		ballObj = ballGo;
		ballTrf = ballObj.transform;
		playerCar = player;
		// Allies get goalP1 and goalP2 the other way round from opponents.
		aiGoal = isAlly ? goalP1 : goalP2;
		playerGoal = isAlly ? goalP2 : goalP1;
		aiRgb = aiVC.rbody;
		ballRgb = ballObj.GetComponent<Rigidbody>();
		jumpForce = GameGlobalsSoccer.jumpForce;
		accuracy = isAlly ? 40 : aiAccuracy;
	}

	void FixedUpdate () {

		if (dontMove)
			return;

		aiCarForDist = new Vector2 (aiTrf.position.x, aiTrf.position.z);
		ballForDist = new Vector2 (ballTrf.position.x, ballTrf.position.z);

		// frameCount runs from 0 to accuracy, so the inputs are recomputed once every accuracy+1
		// steps; with accuracy 40 that is every 41st step.
		if (frameCount == 0) {

			vecFwd = aiTrf.TransformDirection (Vector3.forward).normalized;

			aiCarVector = aiTrf.position;
			aiCarVector = new Vector3 (aiCarVector.x, 0f, aiCarVector.z);

			aiGoalVector = new Vector3 (aiGoal.transform.position.x, 0f, aiGoal.transform.position.z);
			
			aiHeadToGoal = (aiGoalVector - aiCarVector).normalized;
			
			dotProductGoal = Vector3.Dot (vecFwd, aiHeadToGoal);
			crossProductGoal = Vector3.Cross (vecFwd, aiHeadToGoal).y;

            // Facing away from aiGoal makes the car predict the ball 60 steps ahead, otherwise 10.
            // A ball moving at 10 units per second with a 0.02 second step is predicted 12 or 2
            // units ahead.
            lookAheadSteps = dotProductGoal < 0f ? 60 : 10;

			x = ballTrf.position.x + ballRgb.velocity.x * lookAheadSteps * Time.fixedDeltaTime;
			z = ballTrf.position.z + ballRgb.velocity.z * lookAheadSteps * Time.fixedDeltaTime;
			destPoint = new Vector3(x, 0f, z);
			newDir = (destPoint - aiTrf.position).normalized;

			angleBall = Mathf.Deg2Rad * Vector3.Angle(newDir, vecFwd);

			crossProductBall = Vector3.Cross (newDir, vecFwd).y;
			dotProductBall = Vector3.Dot (vecFwd, newDir);

			// The sign of the cross product's y tells which side the target lies on and sets the
			// steering direction.
			steerDirBall = crossProductBall > 0 ? -1 : 1;

			// Target behind the car: full throttle and steer by the sine of the angle, so at 150°
			// the steer is 0.5 and straight behind it is 0.
			if (dotProductBall < 0) {
				inpX = Mathf.Sin(angleBall) * steerDirBall;
				inpY = 1f;
			}
			else if (dotProductBall < 0.97f) {
				inpX = Mathf.Sin(angleBall) * steerDirBall;
				inpY = Mathf.Cos(angleBall);
			}
			else {
				inpX = 0f;
				inpY = 1f;
			}
		}

		aiVC.inputX = inpX;
		aiVC.inputY = inpY;
		engineSound.pitch = 1f + inpY;
		aiVC.inputY = dontMove ? 0f : aiVC.inputY;

		// Distance is measured on the ground plane and refreshed every step, while the two dot
		// products keep their last recomputed values.
		distBall = Vector2.Distance (ballForDist, aiCarForDist);
    
		// A dot above 0.8 is within about 37° of straight ahead.
		if (distBall < 6f && dotProductGoal > 0.8f && dotProductBall > 0.8f) {
			Jump ();
		}

		frameCount = frameCount == accuracy ? 0 : frameCount + 1;
	}
	
	public void Jump () {
		// Grounded means all four tires touch; landing restarts the count before the jump is
		// decided.
		isGrounded = aiVC.tiresOnGround == 4;
		
		currentJump = isGrounded ? 0 : currentJump;
		
		if (isGrounded) {
			currentJump++;
			aiRgb.AddForce(aiRgb.transform.up * jumpForce);
		}
		else if (currentJump < maxJumps) {
			currentJump++;
			aiRgb.AddForce(aiRgb.transform.up * jumpForce);
		}
	}
	
	public void BeginGame () {
		dontMove = false;
	}

	public void EndGame () {
		dontMove = true;
	}

	public void Reset () {
		aiVC.inputX = 0f;
		aiVC.inputY = 0f;

		// Reset leaves the car stopped until BeginGame clears dontMove; rotation is not restored.
		dontMove = true;
		aiRgb.velocity = Vector3.zero;
		aiRgb.angularVelocity = Vector3.zero;

		aiTrf.position = initialPos;
	}

}
