using UnityEngine;

public class RampsTriggersManager : MonoBehaviour {

	public GameObject[] rampTriggers;
	
	private int triggerSelected;

	public void ActivateRandomTrigger () {

		// Always picks trigger 0 and stores it for ActivateCurrentTrigger.
		triggerSelected = 0;

		GameGlobalsSoccer.currentTriggerPoint = triggerSelected;

		ActivateSelected ();
	}

	public void ActivateCurrentTrigger () {
		triggerSelected = GameGlobalsSoccer.currentTriggerPoint;

		ActivateSelected ();
	}

	/// <summary>
	/// Exactly the selected trigger stays active. An index outside the array leaves all of them
	/// off.
	/// </summary>
	void ActivateSelected () {
		for (int i = 0; i < rampTriggers.Length; i++) {
			rampTriggers [i].gameObject.SetActive (i == triggerSelected);
		}
	}
}
