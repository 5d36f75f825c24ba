/*
 * Activates the winner's car model: player one's selected car when player one has at least as many
 * points, so a tie goes to player one, and player two's saved model otherwise.
 */
using UnityEngine;

public class WinnerCar : MonoBehaviour
{
    public GameObject[] carsModels;

    public void ShowWinnerCar()
    {
        int selectedCarNumber = 0;

        if (GameGlobalsSoccer.p1Points >= GameGlobalsSoccer.p2Points) {
            selectedCarNumber = GameManager.GetSelectedCar ().index;
        } else {
            selectedCarNumber = GameGlobalsSoccer.carModelSelectedNumberPlayer2;
        }

        carsModels[selectedCarNumber].SetActive(true);
    }
}
