/*
 * Activates only the child whose index matches the control type saved in PlayerPrefs (default 0)
 * and hands that child to GameManagerSoccer as cFreak, then does this again on each control-type
 * change event.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour {
	
	private void OnEnable () {
		InitControl ();		
		// Removing the handler before adding it keeps a single subscription if OnEnable runs
		// again.
		EventManager.OnControlTypeChangedEvent -= InitControl;
		EventManager.OnControlTypeChangedEvent += InitControl;
	}
	
	private void OnDisable() {
		EventManager.OnControlTypeChangedEvent -= InitControl;
	}
	
	private void InitControl() {
		GameGlobalsSoccer.controlType = PlayerPrefs.GetInt ("SoccerControlType", 0);
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(i == GameGlobalsSoccer.controlType);
			if (i == GameGlobalsSoccer.controlType) {
				GameManagerSoccer.instance.cFreak = transform.GetChild(i).gameObject;						
			} 
		}
	}
}
