/*
 * First-launch team picker. When no FirstTeamSelected value is saved, it shows its first child;
 * otherwise it reselects the saved team. Accepting saves the choice and unlocks that team for
 * every car.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SelectTeamFirstTime : MonoBehaviour {
	public List<SkinInfo> caddySkins;
	public Button btnAccept;
	
	GameObject selectTeamGO;
	private int idSelected = -1;
	
	private void Awake() {		
		selectTeamGO = transform.GetChild (0).gameObject; 		
	}
	
	private void OnEnable() {
		// -1 marks that no team has ever been accepted.
		if (PlayerPrefs.GetInt ("FirstTeamSelected", -1) == -1) {
			selectTeamGO.SetActive(true);
		} else {
			idSelected = PlayerPrefs.GetInt ("FirstTeamSelected", 0);
			GameManager.skins[idSelected].SelectSkin();
		}
	}
	
	public void FirstTimeTeamSelected(int id) {
		idSelected = id;
		PlayerPrefs.SetInt ("LastTeamSelected", idSelected);
	}
	
	public void AcceptSelectedTeam() {
		if (idSelected == -1) {
			//No se ha seleccionado Team
			return;
		}
		PlayerPrefs.SetInt ("FirstTeamSelected", idSelected);
		caddySkins [idSelected].unlocked = true;
		// Skins are laid out five per car, so team id for car i sits at 5*i+id; id 2 with three
		// cars unlocks indexes 2, 7 and 12.
		for (int i = 0; i < GameManager.cars.Count; i++) {
			GameManager.skins[(5 * i) + idSelected].unlocked = true;
		}
		GameManager.skins[idSelected].SelectSkin ();
		gameObject.SetActive (false);
	}
}
