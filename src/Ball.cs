/*
 * Keeps a ground marker under the ball, colours the ball by field depth, tracks floor contact and
 * records which side touched it last. Reset freezes the ball as kinematic at its start position;
 * it moves again only when something clears isKinematic.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

	public static Ball instance;
	
	public Transform ballCircle;
	public bool isGrounded = true;
	
	private Vector3 initialPosition = Vector3.zero;
	
	private Rigidbody rgbd;
	private float newScaleCoord;
	private Vector3 newScale = Vector3.zero;

	public string goaler {get; private set;}

	// Use this for initialization
	void Awake () {
		// The static instance is whichever ball woke last.
		instance = this;

		rgbd = GetComponent<Rigidbody>();

		initialPosition = transform.position;

		ballCircle = GameObject.FindGameObjectWithTag("BallCircle").transform;
	}

	void OnEnable () {
		// Cleared each time the ball is enabled, so a freshly enabled ball has no toucher.
		goaler = "none";
	}
	
	void FixedUpdate () {
		ballCircle.position = new Vector3 (transform.position.x, ballCircle.position.y, transform.position.z);
        
        // Marker size grows with height: y 20 gives 4, while y 2 gives 0.4 and is clamped up to
        // 1.2.
        newScaleCoord = Mathf.Clamp( transform.position.y / 5f, 1.2f, 8f);

        newScale = Vector3.one * newScaleCoord;
		
		// Eases toward the target size instead of jumping to it.
		ballCircle.localScale = Vector3.Lerp (ballCircle.localScale, newScale, 10f * Time.deltaTime);

        // A z of 100 or more gives 0, pure red; a z of -100 or less gives 1, pure blue; a z of 0
        // gives an even mix.
        float newColorCoord = Mathf.Clamp((100f - transform.position.z) / 200f, 0f, 1f);
        Color newColor = Color.Lerp(Color.red, Color.blue, newColorCoord);
        // Reading material gives this renderer its own material instance, so each ball is coloured
        // on its own.
        GetComponent<MeshRenderer>().material.SetColor("_EmissiveColor", newColor);
    }


	void OnCollisionEnter (Collision col) {

		if (col.gameObject.tag == "Floor")
			isGrounded = true;

		// goaler records the side of the last car whose root it touched. In non-zero game types, a
		// player touch also stops the turn timer; player two kicks with the CarAI car.
		if (col.transform.root.tag.CompareTo("Player") == 0 || col.transform.root.tag.CompareTo("Player2") == 0) {
			goaler = "Player";
			if (GameGlobalsSoccer.gameTypeNumber > 0 && GameManagerSoccer.instance != null)
				GameManagerSoccer.instance.StopTurnTime ();
		}
		else if (col.transform.root.tag.CompareTo("CarAI") == 0 || col.transform.root.tag.CompareTo("CarAI2") == 0) {
			goaler = "CarAI";
			if (GameGlobalsSoccer.gameTypeNumber > 0 && GameManagerSoccer.instance != null)
				GameManagerSoccer.instance.StopTurnTime ();
		}

	}

	void OnCollisionExit (Collision col) {

		if (col.gameObject.tag == "Floor")
			isGrounded = false;

	}
	
	public void Reset () {
		rgbd.velocity = Vector3.zero;
		rgbd.angularVelocity = Vector3.zero;
		rgbd.isKinematic = true;
		transform.position = initialPosition;
	}


}
