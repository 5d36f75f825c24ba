/*
 * Moves with the car camera each physics step and turns to look at the ball, once a coroutine has
 * fetched the ball from the soccer manager.
 */
using UnityEngine;
using System.Collections;

public class BallCamera : MonoBehaviour {

	[SerializeField]
	private Transform ball;
	private GameObject carCam;
	private GameObject carObj;
	
	private Camera myCam;
	
	private float initFOV;
	private float FieldOfViewEffect;
	private float followSpeed;

	void Awake () {
		carCam = transform.parent.GetComponentInChildren<cam> ().gameObject;
		myCam = GetComponent<Camera> ();
    }

	void OnEnable () {
		StartCoroutine (WaitForGameManagerSoccer ());
	}

	IEnumerator WaitForGameManagerSoccer () {
		// Reads ballGo through the manager instance, so GameManagerSoccer.instance must exist when
		// this runs.
		while (GameManagerSoccer.instance.ballGo == null) {
			yield return new WaitForEndOfFrame ();
		}

		ball = GameManagerSoccer.instance.ballGo.transform;
	}

	
	void FixedUpdate () {

		if (ball == null)
			return;
		
		myCam.transform.position = carCam.transform.position;
		
		transform.LookAt (ball.position);

	}
}
