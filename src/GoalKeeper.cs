/*
 * Keeps itself active only while the goalkeeper option is on.
 */
using UnityEngine;

public class GoalKeeper : MonoBehaviour {
	
	private void OnEnable() {
		gameObject.SetActive (GameGlobalsSoccer.withGoalkeeper);
	}
}
