/*
 * Shows a garage hint when this object is disabled, then saves a flag so the hint is not shown
 * again while that flag is 1.
 */
using UnityEngine;

public class OpenPackHelper : MonoBehaviour {

	void OnDisable () {
		if (PlayerPrefs.GetInt ("ShowInitialHelp", 0) == 0) {
			MsgManager.SendMsg ("You could now equip your new skins and cars in your garage (car icon at the bottom).");
			PlayerPrefs.SetInt ("ShowInitialHelp", 1);
		}
	}
	
}
