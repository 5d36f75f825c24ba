/*
 * Draws one slot's UI from the SlotManager on the same object: icon, info text, button sprite,
 * label and the lock or timer icon, chosen by slotState. It redraws on enable and on every
 * SlotManager.OnChangeState. While the slot is Working, Update overwrites the button label each
 * frame with the ClockManager's time text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;

public class SlotSetter : MonoBehaviour {

    [Header("UI References")]
    public Image slotImage;
    public Text slotInfo;
    public Text buttonText;
    public Image buttonIcon;
    public Button button;

    private SlotManager slotManager;
    private ClockManager clock;

    private void OnEnable()
    {
        // Drawing before subscribing keeps the view correct even if no broadcast follows.
        SetSlot();
        SlotManager.OnChangeState += SetSlot;
    }

    private void OnDisable()
    {
        SlotManager.OnChangeState -= SetSlot;
    }

    private void Awake()
    {
        // Presses go to SlotManager.SlotButtton; any resulting state change broadcasts
        // OnChangeState, which redraws this view.
        button.onClick.AddListener(GetComponent<SlotManager>().SlotButtton);
        slotManager = GetComponent<SlotManager>();
        clock = GetComponent<ClockManager>();
    }

    private void SetSlot()
    {
        // info stays null for an empty slot; the Empty case is the only one that does not read
        // info.hours.
        BoosterInfo info = null;

        if(slotManager.boosterInfoId == "none")
        {
            slotImage.sprite = Resources.Load<Sprite>("UIReferences/sobre-vacio");
        }
        else
        {
            info = GameManager.GetBoosterByID(slotManager.boosterInfoId);
            slotImage.sprite = info.icon;
        }

        // The timer or lock icon shows only in Locked and Working, and the button is hidden only
        // for Empty.
        buttonIcon.gameObject.SetActive(slotManager.slotState == SlotManager.slotStates.Locked || slotManager.slotState == SlotManager.slotStates.Working);
        button.gameObject.SetActive(slotManager.slotState != SlotManager.slotStates.Empty);

        switch(slotManager.slotState)
        {
            case SlotManager.slotStates.Start:
                button.GetComponent<Image>().sprite = Resources.Load<Sprite>("UIReferences/boton-comprar-copia");
                buttonText.text = "START";
                slotInfo.text = info.hours + " hours";
                break;
            // No label is set here; Update writes the clock text each frame instead.
            case SlotManager.slotStates.Working:
                button.GetComponent<Image>().sprite = Resources.Load<Sprite>("UIReferences/boton-rojo");
                buttonIcon.sprite = Resources.Load<Sprite>("UIReferences/Timer");
                slotInfo.text = info.hours + " hours";
                break;
            case SlotManager.slotStates.Claim:
                button.GetComponent<Image>().sprite = Resources.Load<Sprite>("UIReferences/boton-comprar-copia");
                buttonText.text = "OPEN";
                slotInfo.text = info.hours + " hours";
                break;
            case SlotManager.slotStates.Locked:
                button.GetComponent<Image>().sprite = Resources.Load<Sprite>("UIReferences/boton-rojo");
                buttonIcon.sprite = Resources.Load<Sprite>("UIReferences/LOCKED");
                buttonText.text = "LOCKED";
                slotInfo.text = info.hours + " hours";
                break;
            case SlotManager.slotStates.Empty:
                slotInfo.text = "Empty Slot";
                break;
        }
    }

    private void Update()
    {
        if(slotManager.slotState == SlotManager.slotStates.Working)
        {
            buttonText.text = clock.GetCurrentTime(false);
        }
    }
}
