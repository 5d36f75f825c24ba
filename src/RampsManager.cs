/*
 * Shows one ramp at a time, chosen by GameGlobalsSoccer.currentFreeKickPoint, and has that ramp's
 * RampsTriggersManager show one trigger. NextRamp advances and stores the index, and CurrentRamp
 * restores the stored ramp and trigger.
 */
using UnityEngine;

public class RampsManager : MonoBehaviour {

	public static RampsManager instance;

	public GameObject[] ramps;

	private int currentRamp;

	void Awake () {
		instance = this;
	}

	public void NextRamp () {

		// Wraps around: with 3 ramps, point 0 goes to 1, 1 goes to 2, and 2 or higher goes back to
		// 0.
		currentRamp = GameGlobalsSoccer.currentFreeKickPoint >= ramps.Length - 1 ? 0 : GameGlobalsSoccer.currentFreeKickPoint + 1;

		for (int i = 0; i < ramps.Length; i++) {
			ramps [i].SetActive (i == currentRamp);
		}

		ramps [currentRamp].GetComponent<RampsTriggersManager>().ActivateRandomTrigger();

		GameGlobalsSoccer.currentFreeKickPoint = currentRamp;
	}

	public void CurrentRamp () {

		currentRamp = GameGlobalsSoccer.currentFreeKickPoint;

		for (int i = 0; i < ramps.Length; i++) {
			ramps [i].SetActive (i == currentRamp);
		}

		ramps [currentRamp].GetComponent<RampsTriggersManager>().ActivateCurrentTrigger();

	}

	public void DisableAll () {
		for (int i = 0; i < ramps.Length; i++) {
			ramps [i].SetActive (false);
		}
	}
}
