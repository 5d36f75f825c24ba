/*
 * Keeps an arrow at a fixed local spot and turns it each frame to point at the active ball. The
 * arrow sprite stays hidden until a coroutine finds the soccer manager and an active ball, after
 * which LateUpdate starts aiming.
 */
using UnityEngine;
using System.Collections;

public class Arrow : MonoBehaviour {

	private Transform playerCar;
	private Transform ball;

	private Transform arrowParentTrf, arrowSprite;
	
    private float arrowPosZ;

	private bool isAllUp;
	private Vector3 ballPosition = Vector3.zero;
	private Vector3 arrowPosition = Vector3.zero;
	private Vector3 vecFwd = Vector3.zero;
	
	private float angleBall;

	void Awake () {
		arrowParentTrf = transform;

		arrowPosition = arrowParentTrf.localPosition;

		arrowSprite = transform.GetChild (0);
	}

	void Start () {
		arrowSprite.gameObject.SetActive (false);

	 	arrowPosZ = arrowParentTrf.position.z;

		StartCoroutine (WaitForGameManagerSoccer ());
	}

	IEnumerator WaitForGameManagerSoccer () {
		while (GameManagerSoccer.instance == null) {
			yield return new WaitForEndOfFrame ();
		}

		while (BallSelector.instance.ActiveBall () == null) {
			yield return new WaitForEndOfFrame ();
		}

		ball = BallSelector.instance.ActiveBall ().transform;

		isAllUp = true;

		arrowSprite.gameObject.SetActive (true);

		// Local position is captured again once everything is up; LateUpdate restores it every
		// frame so the arrow holds this offset.
		arrowPosition = arrowParentTrf.localPosition;
	}

	void LateUpdate () {
		if (!isAllUp)
			return;

		arrowParentTrf.localPosition = arrowPosition;

		// Uses the ball's x and z with the sprite's own height, so a ball in the air does not tilt
		// the arrow.
		ballPosition = new Vector3 (ball.position.x, arrowSprite.position.y, ball.position.z);
		arrowParentTrf.LookAt (ballPosition);
	}

}
