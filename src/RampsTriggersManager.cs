/*
 * Keeps only one of a ramp's triggers active, either a new random one or the one saved in
 * GameGlobalsSoccer.currentTriggerPoint.
 */
using UnityEngine;

public class RampsTriggersManager : MonoBehaviour {

	public GameObject[] rampTriggers;
	
	private int triggerSelected;

	public void ActivateRandomTrigger () {

		// Picks a random trigger and stores it for ActivateCurrentTrigger.
		triggerSelected = Random.Range (0, rampTriggers.Length);

		GameGlobalsSoccer.currentTriggerPoint = triggerSelected;

		ActivateSelected ();
	}

	public void ActivateCurrentTrigger () {
		triggerSelected = GameGlobalsSoccer.currentTriggerPoint;

		ActivateSelected ();
	}

	void ActivateSelected () {
		for (int i = 0; i < rampTriggers.Length; i++) {
			rampTriggers [i].SetActive (i == triggerSelected);
		}
	}
}
