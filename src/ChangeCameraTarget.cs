/*
 * Switches between a car camera and a ball camera under this object, and keeps the ball camera
 * aimed at the active ball. isLookingAtBall survives disabling, so OnEnable brings back the last
 * chosen view, and ActivateCamera flips it.
 */
using UnityEngine;
using System.Collections;

public class ChangeCameraTarget : MonoBehaviour {
	private Transform ball;
	private GameObject carCamera, ballCamera;
	private bool isLookingAtBall;
	// Use this for initialization
	void OnEnable () {
		carCamera = transform.FindChild ("CarCamera").gameObject;
		ballCamera = transform.FindChild ("BallCamera").gameObject;
		
		ballCamera.GetComponent<Camera>().enabled = isLookingAtBall;
		carCamera.GetComponent<Camera>().enabled = !isLookingAtBall;

		StartCoroutine (WaitForGameManagerBall ());
	}

	IEnumerator WaitForGameManagerBall () {
		// Waits on the manager's ballGo but then aims at BallSelector's active ball.
		while (GameManagerSoccer.instance.ballGo == null) {
			yield return new WaitForEndOfFrame ();
		}

		ball = BallSelector.instance.ActiveBall ().transform;
	}
	
	
	// LateUpdate is called once per frame
	void LateUpdate () {

		if (ball == null)
			return;

		ballCamera.transform.LookAt (ball.position);
	}

	public void ActivateCamera () {
		isLookingAtBall = !isLookingAtBall;
		
		ballCamera.GetComponent<Camera>().enabled = isLookingAtBall;
		carCamera.GetComponent<Camera>().enabled = !isLookingAtBall;
	}
}
