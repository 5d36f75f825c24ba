/*
 * Picks which team skin object on a car is shown and moves the car's Lights child under it.
 * Player-tagged cars first show the last saved team. In game scenes the choice is then loaded once
 * the soccer manager exists; in the main menu it reloads after each skin selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CarTeam : MonoBehaviour {

	[SerializeField]
	private GameObject[] teamObj;
	
	private int teamSelected;
	
	private Transform lights;

	void Awake () {
		lights = transform.FindChild ("Lights");
	}

	void OnEnable () {

		if (tag.CompareTo ("Player") == 0) {
			ShowDefault ();
		}

		if (SceneManager.GetActiveScene ().name.CompareTo ("MainMenu") != 0) {
			StartCoroutine (WaitForGameManager ());
		}
		else {
			SkinInfo.OnSelectSkin -= MenuTeamSelected;
			SkinInfo.OnSelectSkin += MenuTeamSelected;
		}
	}

	void OnDisable () {
		SkinInfo.OnSelectSkin -= MenuTeamSelected;
	}

	IEnumerator WaitForGameManager () {
		while (GameManagerSoccer.instance == null) {
			yield return new WaitForEndOfFrame ();
		}

		LoadTeam ();
	}

	void LoadTeam () {

		teamSelected = CurrentCarTeam ();

		for (int i=0; i < teamObj.Length; i++) {
			teamObj[i].SetActive (i == teamSelected);
		}

		// Lights are reparented to the shown skin so they are active and hidden together with it.
		lights.SetParent (teamObj [teamSelected].transform);
	}
	
	int CurrentCarTeam () {
		int index = 0;

		if (GameManagerSoccer.instance != null) {
			if (tag.CompareTo ("Player") == 0 || tag.CompareTo ("Player2") == 0) {
				if (GameManager.GetSelectedSkin() == null) {
					// Without a current selection, the last saved team index is used, defaulting
					// to 0.
					index = PlayerPrefs.GetInt ("LastTeamSelected", 0);
				}
				else {
					index = GameManager.GetSelectedSkin().index;
					PlayerPrefs.SetInt ("LastTeamSelected", index);
				}
			}
			else {
				// Non-player cars use the second player's stored team.
				index = GameGlobalsSoccer.teamSelectedNumberPlayer2;
			}
		}
		else {
			if (GameManager.GetSelectedSkin() == null) {
				index = PlayerPrefs.GetInt ("LastTeamSelected", 0);
			}
			else {
				index = GameManager.GetSelectedSkin().index;
				PlayerPrefs.SetInt ("LastTeamSelected", index);
			}
		}

		return index;
	}

	void MenuTeamSelected (string str) {
		// Shows the saved team at 0.3 s, then the new selection at 0.9 s; both methods are called
		// by name through Invoke.
		Invoke ("ShowDefault", 0.3f);
		Invoke ("LoadTeam", 0.9f);
	}

	void ShowDefault () {
		for (int i = 0; i < teamObj.Length; i++) {
			teamObj[i].SetActive (false);
		}

		teamObj[PlayerPrefs.GetInt ("LastTeamSelected",0)].SetActive (true);
		
		lights.SetParent (teamObj [PlayerPrefs.GetInt ("LastTeamSelected",0)].transform);
	}

	void HideTeam () {
		for (int i=0; i < teamObj.Length; i++) {
			teamObj[i].SetActive (false);
		}
	}
}
