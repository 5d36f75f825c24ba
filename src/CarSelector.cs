/*
 * Shows one car model out of carArray and, in game scenes, hands that model and its
 * AdditionalControls to the manager in a slot chosen by this object's tag. In a game scene a
 * coroutine waits for either manager, sets the static instance and loads the car. In the main menu
 * the car loads at once and reloads whenever CarInfo reports a new choice. Every scene other than
 * one named MainMenu counts as a game scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CarSelector : MonoBehaviour {

	public static CarSelector instance;

	[SerializeField]
	private Transform[] carArray;
	
	private int carModelSelected;

	void OnEnable () {
		if (SceneManager.GetActiveScene ().name.CompareTo ("MainMenu") != 0 ) {
			StartCoroutine (WaitForGameManager ());
		}
		else {
			LoadCar ();
			// Removing the handler before adding it keeps a re-enabled object from handling one
			// selection twice.
			CarInfo.OnSelectCar -= MenuCarSelected;
			CarInfo.OnSelectCar += MenuCarSelected;
		}
	}

	void OnDisable () {
		CarInfo.OnSelectCar -= MenuCarSelected;
	}

	IEnumerator WaitForGameManager () {
		while (GameManagerSoccer.instance == null && GameManagerNBARL.instance == null) {
			yield return new WaitForEndOfFrame ();
		}

		// instance is set only in game scenes, after a manager exists.
		instance = this;
		
		LoadCar ();
	}

	void LoadCar () {

		carModelSelected = CurrentCarModel ();

		for (int i=0; i < carArray.Length; i++) {
			// carModelSelected must be a valid index here, since the slot hand-off below reads
			// carArray with it.
			carArray[i].gameObject.SetActive (i == carModelSelected);
		}

		if (GameManagerSoccer.instance != null) {
			if (tag.CompareTo ("Player") == 0) {
				GameManagerSoccer.instance.playerCar = carArray [carModelSelected].gameObject; 
				GameManagerSoccer.instance.playerAdditControls = carArray [carModelSelected].GetComponentInChildren<AdditionalControls> ();
				GameManagerSoccer.instance.isPlayerCarUp = true;
			}
			else if (tag.CompareTo ("Player2") == 0) {
				GameManagerSoccer.instance.playerCar2 = carArray [carModelSelected].gameObject; 
				GameManagerSoccer.instance.playerCar2AdditControls = carArray [carModelSelected].GetComponentInChildren<AdditionalControls> ();
				GameManagerSoccer.instance.isPlayerCar2Up = true;
			}
			else if (tag.CompareTo ("CarAI") == 0) {
				GameManagerSoccer.instance.cpuCar = carArray [carModelSelected].gameObject; 
				GameManagerSoccer.instance.cpuCarAdditControls = carArray [carModelSelected].GetComponentInChildren<AdditionalControls> ();
				GameManagerSoccer.instance.isCpuCarUp = true;
			}
			else if (tag.CompareTo ("CarAI2") == 0) {
				GameManagerSoccer.instance.cpuCar2 = carArray [carModelSelected].gameObject; 
				GameManagerSoccer.instance.cpuCar2AdditControls = carArray [carModelSelected].GetComponentInChildren<AdditionalControls> ();
				GameManagerSoccer.instance.isCpuCar2Up = true;
			}
		}
		else if (GameManagerNBARL.instance != null) {
			// The basketball manager holds its cars itself and only waits for them to be up.
			if (tag.CompareTo ("Player") == 0)
				GameManagerNBARL.instance.isPlayerCarUp = true;
			else
				GameManagerNBARL.instance.isPlayer2CarUp = true;
		}

	}
	
	int CurrentCarModel () {
		int index = 0;

		if (GameManagerSoccer.instance != null) {
			if (tag.CompareTo ("Player") == 0 || tag.CompareTo ("Player2") == 0) {
				index = GameManager.GetSelectedCar ().index;
			}
			else {
				// Cars not tagged Player or Player2 take the second player's stored car choice.
				index = GameManager.cars [GameGlobalsSoccer.carModelSelectedNumberPlayer2].index;
			} 
		}
		else {
			// Outside soccer, a missing selection falls back to model 0.
			index = GameManager.GetSelectedCar () == null ? 0 : GameManager.GetSelectedCar ().index;
		}

		return index;
	}

	void MenuCarSelected (string str) {
		print (str );
		// Hides the car at 0.5 s and reloads it at 0.8 s, leaving a 0.3 s gap with no car shown.
		// Invoke finds these methods by name, so renaming them breaks the calls without a compile
		// error.
		Invoke ("HideCar", 0.5f);
		Invoke ("LoadCar", 0.8f);
	}
	
	void HideCar () {
		for (int i=0; i < carArray.Length; i++) {
			carArray[i].gameObject.SetActive (false);
		}
	}

	public Transform CarTrfSelected () {
		return carArray [carModelSelected];
	}

}
