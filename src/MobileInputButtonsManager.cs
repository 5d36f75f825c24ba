/*
 * Connects the on-screen jump, camera and brake buttons to the car the player drives. On enable it
 * waits frame by frame until GameManagerSoccer and its playerCar exist, then looks up the car's
 * controls and adds the click listeners, which OnDisable removes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MobileInputButtonsManager : MonoBehaviour
{

    public Button btnJump;
    public Button btnChangeCamera;
    public MobileBrakeButton btnBrake;

    GameObject playerCar;
    [SerializeField]
    AdditionalControls carController;
    ChangeCameraTarget changeCameraController;
    void OnEnable()
    {
        StartCoroutine(WaitForGameManager());
    }


    IEnumerator WaitForGameManager()
    {
        while (GameManagerSoccer.instance == null)
        {
            yield return new WaitForEndOfFrame();
        }

        // This waits for playerCar even in modes that go on to use activeCar.
        while (GameManagerSoccer.instance.playerCar == null)
        {
            yield return new WaitForEndOfFrame();
        }
        AssignControllers();

    }
    void AssignControllers()
    {
        // Positive game types control activeCar, and type 0 or below uses playerCar.
        if (GameManagerSoccer.instance.gameType > 0)
        {
            playerCar = GameManagerSoccer.instance.activeCar;
        }
        else
        {
            playerCar = GameManagerSoccer.instance.playerCar;
        }
        carController = playerCar.GetComponentInChildren<AdditionalControls>();
        changeCameraController = playerCar.GetComponent<ChangeCameraTarget>();
        btnBrake.AssignCarController(carController);

        // Listeners are added only here, so the buttons do nothing until the wait ends.
        btnJump.onClick.AddListener(Jump);
        btnChangeCamera.onClick.AddListener(ChangeCamera);


    }

    void OnDisable()
    {
        btnJump.onClick.RemoveListener(Jump);
        btnChangeCamera.onClick.RemoveListener(ChangeCamera);
    }

    void Jump()
    {
        carController.Jump();
    }
    void ChangeCamera()
    {
        changeCameraController.ActivateCamera();
    }
}
