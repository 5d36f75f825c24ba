/*
 * Adds jumping, braking and start detection on top of a vehicleController on the same object.
 * Update reads keys each frame and calls Jump, BrakeDown and BrakeUp, which other components such
 * as touch buttons can also call. FixedUpdate tracks landings and the first real movement. The
 * jump counter is shared: Jump raises it and FixedUpdate clears it on landing.
 */
using UnityEngine;
using DG.Tweening;
using ControlFreak2;

public class AdditionalControls : MonoBehaviour {
	private float jumpForce;

	private float inputY;

	private bool isGrounded;
	private bool isBraking;
	private bool startToMove;
	
	private int maxJumps = 2;

	private Transform trf;
	private Transform vehicleTrf;

	private Vector3 initialPosition = Vector3.zero;

	private vehicleController myVC;
	private Rigidbody rgbd;

	private int currentJump;

	private AudioSource engineSound;
	
	// Use this for initialization
	void Awake () {
		trf = transform;
		myVC = GetComponent<vehicleController>(); 
		engineSound = GetComponent<AudioSource>();

		// The Rigidbody and the physics body are read from vehicleController once, here, so it
		// must already have them set when this Awake runs.
		rgbd = myVC.rbody;

		initialPosition = trf.position;

		vehicleTrf = myVC.physicsBody.transform;

	}

	void Start () {		
		isGrounded = true;
		jumpForce = GameGlobalsSoccer.jumpForce;
		// Overwrites the field default of 2 with the game-wide value.
		maxJumps = GameGlobalsSoccer.maxJumps;
	}

	public void EnablePhysicsAndControls () {
		myVC.enabled = true;
	}

	public void DisablePhysicsAndControls () {
		myVC.enabled = false;
	}
	
	void Update () {
		// Pitch follows the vehicle's throttle input: 0 gives a pitch of 1, and a full forward
		// input of 1 gives 2.
		engineSound.pitch = 1f + myVC.inputY;

		// Key-down and key-up hold for one frame only, so they are read every frame, not on physics
		// steps.
		if (CF2Input.GetKeyDown (KeyCode.F))
			Jump ();

		if (CF2Input.GetKeyDown (KeyCode.S))
			BrakeDown ();

		if (CF2Input.GetKeyUp (KeyCode.S))
			BrakeUp ();
	}
	
	void FixedUpdate () {

		bool wasGrounded = isGrounded;
		isGrounded = myVC.tiresOnGround == 4;
		
		// Landing clears the jump count, so air jumps become available again. Tires still touching
		// right after a jump are no landing.
		currentJump = isGrounded && !wasGrounded ? 0 : currentJump;


		if (!startToMove) {
			// A squared speed above 1 means more than 1 unit per second. The flag is set once and
			// passed to whichever manager exists, soccer first.
			if (rgbd.velocity.sqrMagnitude > 1f) {
				startToMove = true;
				if (GameManagerSoccer.instance != null)
					GameManagerSoccer.instance.startToMove = true;
				else if (GameManagerNBARL.instance != null)
					GameManagerNBARL.instance.startToMove = true;
			}
		}
	}

	public void BrakeDown () {
		isBraking = true;
		myVC.brakesON = true;
	}

	public void BrakeUp () {
		isBraking = false;
		myVC.brakesON = false;
	}

	public void Jump () {
		// On the ground a jump is always allowed; in the air, only while the count is below
		// maxJumps. With maxJumps 2, the ground jump makes 1, one air jump makes 2, and then no
		// more are allowed until landing.
		if (isGrounded) {
			currentJump++;
			rgbd.AddForce (vehicleTrf.up * jumpForce);
		}
		else if (currentJump < maxJumps) {
			currentJump++;
			rgbd.AddForce (vehicleTrf.up * jumpForce);
		}
	}

	public void Reset () {
		// Only motion and position are restored; rotation stays as it was.
		rgbd.velocity = Vector3.zero;
		rgbd.angularVelocity = Vector3.zero;

		trf.position = initialPosition;
	}

}
