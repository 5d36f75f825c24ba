/*
 * Owns the child Ball objects and picks one by GameGlobalsSoccer.ballTypeNumber. The choice is
 * made lazily on the first ActiveBall call, which also hides and freezes every ball. Activate,
 * Goaler and the free-kick position then act on that ball.
 */
using UnityEngine;

public class BallSelector : MonoBehaviour {

	public static BallSelector instance;

	public Transform[] freeKickPointOrigin;
	
	private Ball[] balls;
	/// <summary>
	/// -1 marks that no ball has been chosen yet. Activate and Goaler index with this value, so
	/// ActiveBall must have run first.
	/// </summary>
	private int ballSelected = -1;

	void Awake () {
		instance = this;
		balls = GetComponentsInChildren<Ball>();
	}

	void SetInitialState () {
		ballSelected = GameGlobalsSoccer.ballTypeNumber;

		for (int i = 0; i < balls.Length; i++) {
			balls[i].gameObject.SetActive(false);
			balls[i].GetComponent<Rigidbody>().isKinematic = true;
		}
	}

	public void SetBallPosition () {
		// Only game types above 0 move the whole selector to the free-kick spot.
		if (GameGlobalsSoccer.gameTypeNumber > 0)
			transform.position = GameGlobalsSoccer.currentPositionFreeKick;
	}

	public GameObject ActiveBall () {
		if (ballSelected < 0)
			SetInitialState ();
		return balls[ballSelected].gameObject;
	}

	public void Activate () {
		balls[ballSelected].GetComponent<Rigidbody>().mass = GameGlobalsSoccer.massValue;
		balls[ballSelected].GetComponent<Rigidbody>().isKinematic = false;
	}

	public string Goaler () {
		return balls[ballSelected].goaler;
	}

	public void Reset () {	
	}

}
