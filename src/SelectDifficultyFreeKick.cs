/*
 * Options screen shown before play. It shows the wall toggle only for free kicks, copies both
 * toggles into GameGlobalsSoccer on accept, then loads the Game scene for a match or
 * FreeKickContest for a free kick.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectDifficultyFreeKick : MonoBehaviour {
	public Text gameTypeLabel;
	public Button btnAccept;
	public Toggle withWallToggle;
	public Toggle withGoalkeeperToggle;
	
	private AsyncOperation aOp;
	
	private void OnEnable() {
		// Game type 0 is a match: there is no wall option, so its toggle is hidden; a free kick shows it.
		if (GameGlobalsSoccer.gameTypeNumber == 0) {
			gameTypeLabel.text = "Match Options";
			withWallToggle.gameObject.SetActive (false);
		} else {
			gameTypeLabel.text = "Free Kick Options";
			withWallToggle.gameObject.SetActive (true);
		}
	}
		
	public void AcceptOptions () {
		GameGlobalsSoccer.withWall = withWallToggle.isOn;
		GameGlobalsSoccer.withGoalkeeper = withGoalkeeperToggle.isOn;
		
		if (GameGlobalsSoccer.gameTypeNumber == 0) {
			RunGame ();
		} else {
			RunFreeKick();
		}
	}
	
	/// <summary>
	/// Starts an asynchronous scene load and polls it each frame until it is done.
	/// </summary>
	IEnumerator WaitForLevelLoaded(string levelName) {
		aOp = SceneManager.LoadSceneAsync(levelName);
		
		while(!aOp.isDone) {
			yield return new WaitForEndOfFrame();
		}				
		yield return null;
	}
	
	/// <summary>
	/// Resetting the point to -1 and the turn to player 1 makes GameManagerSoccer begin a fresh
	/// contest when the scene loads.
	/// </summary>
	private void RunFreeKick() {
		GameGlobalsSoccer.currentFreeKickPoint = -1;
		PlayerPrefs.SetInt("IsPlayerOneTurn", 0);
		GameGlobalsSoccer.isPlayerOneTurn = true;
		StartCoroutine (WaitForLevelLoaded("FreeKickContest"));
	}
	
	private void RunGame() {
		StartCoroutine (WaitForLevelLoaded ("Game"));
	}
	
}
