/*
 * On enable, activates the winning team's object. On a win or tie for player one, this is player
 * one's skin index, or the saved first team when no skin is selected; otherwise it is player two's
 * team index.
 */
using UnityEngine;

public class WinnerTeam : MonoBehaviour
{
    public GameObject[] teams;

    void OnEnable ()
    {
        int winnerTeamNumber = 0;

        if (GameGlobalsSoccer.p1Points >= GameGlobalsSoccer.p2Points) {
            if (GameManager.GetSelectedSkin () == null) {
                winnerTeamNumber = PlayerPrefs.GetInt ("FirstTeamSelected", 0);
            }
            else {
                winnerTeamNumber = GameManager.GetSelectedSkin ().index;
            }
        } else {
            winnerTeamNumber = GameGlobalsSoccer.teamSelectedNumberPlayer2;
        }

        teams[winnerTeamNumber].SetActive(true);
    }
}
