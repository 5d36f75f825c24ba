/*
 * Button handlers for the game-services UI that forward to GameServicesManager or open a store
 * link. Update shows the achievements and leaderboards buttons only while UM_GameServiceManager
 * reports a connected player.
 */
using UnityEngine;
using SA.Common.Pattern;

public class ButtonServices : MonoBehaviour {

    public GameObject achievementsButtton;
    public GameObject leaderboardsButton;

    public void ButtonLogInOut()
    {
        // One button toggles the connection: CONNECTED logs out, and any other state logs in.
        if (UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            GameServicesManager.instance.Login();
        }
        else
        {
            GameServicesManager.instance.Logout();
        }
    }

    public void ButtonShowAchievements()
    {
        GameServicesManager.instance.ShowAchievements();
    }

    public void ButtonShowLeaderboards()
    {
        GameServicesManager.instance.ShowLeaderboards();
    }

    public void ButtonMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    void Update()
    {
        achievementsButtton.SetActive(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED);
        leaderboardsButton.SetActive(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED);
    }

}
