/*
 * When a collider named colLB, colLF, colRB or colRF enters this trigger, asks the soccer manager,
 * or else the basketball-style one, to release the ball.
 */
using UnityEngine;

public class TriggerBall : MonoBehaviour {

	void OnTriggerEnter (Collider col) {
		
		if (col.name == "colLB" || col.name == "colLF" || col.name == "colRB" || col.name == "colRF") {
			if (GameManagerSoccer.instance != null)
				GameManagerSoccer.instance.ReleaseBall ();
			else if (GameManagerNBARL.instance != null)
				GameManagerNBARL.instance.ReleaseBall ();
		}
	}
}
