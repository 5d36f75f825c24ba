using UnityEngine;

public class WinnerTeam : MonoBehaviour
{
    public GameObject[] teams;

    /// <summary>
    /// Runs on every enable; ties count as a player one win, and without a selected skin it falls
    /// back to the saved first team.
    /// </summary>
    void OnEnable ()
    {
        int selectedTeamNumber = 0;

        if (GameGlobalsSoccer.p1Points >= GameGlobalsSoccer.p2Points) {
            if (GameManager.GetSelectedSkin () == null) {
                selectedTeamNumber = PlayerPrefs.GetInt ("FirstTeamSelected", 0);
            }
            else {
                selectedTeamNumber = GameManager.GetSelectedSkin ().index;
            }
        } else {
            selectedTeamNumber = GameGlobalsSoccer.teamSelectedNumberPlayer2;
        }

        // Team indexes must line up with the order of the teams array.
        teams[selectedTeamNumber].SetActive(true);
    }
}
