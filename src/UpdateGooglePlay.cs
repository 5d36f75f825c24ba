/*
 * Keeps a saved flag of whether the player was connected to the game service, and reports an
 * achievement for each unlocked skin while connected. On enable it subscribes to the connect and
 * disconnect events. It then logs in if the flag is set, or otherwise reports at once if a
 * connection already exists. Connecting sets the flag and reports; disconnecting clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Pattern;

public class UpdateGooglePlay : MonoBehaviour
{
    void OnPlayerConnected ()
    {
        PlayerPrefs.SetInt ("ConnectGPAtStart", 1);
        UpdateAchievs ();
    }

    void OnPlayerDisconnected ()
    {
        PlayerPrefs.SetInt ("ConnectGPAtStart", 0);
    }

    void OnEnable ()
    {
        // Subscribed on every enable, as OnDisable drops the handlers; removing first keeps a
        // duplicate handler off the static events.
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
        GameManager.OnChangeFans -= NotifyFans;
        GameManager.OnChangeFans += NotifyFans;
        print ("Connect Google Play: " + PlayerPrefs.GetInt ("ConnectGPAtStart", 0));
        if (PlayerPrefs.GetInt ("ConnectGPAtStart", 0) == 1) {
            GameServicesManager.instance.Login ();
        } else {
            UpdateAchievs ();
        }
    }

    void UpdateAchievs ()
    {
        // Reporting needs a live connection, so nothing is sent without one; every unlocked skin
        // is reported again on each call.
        if (Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED) {
            return;
        }
        foreach (SkinInfo skinInfo in GameManager.skins) {
            if (skinInfo.unlocked) {
                GameServicesManager.instance.ReportAchievement (skinInfo.achievementId);
            }
        }
    }

    void OnDisable ()
    {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
        GameManager.OnChangeFans -= NotifyFans;
    }

    void NotifyFans ()
    {
        
    }
}
