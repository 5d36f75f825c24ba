/*
 * Shows a control-scheme picker only on the first soccer run. On accept it stores the chosen
 * scheme globally and in PlayerPrefs, hides itself and notifies EventManager if one exists.
 */
using UnityEngine;
using UnityEngine.UI;
public class SelectControl : MonoBehaviour
{
    public Button btnAccept;
    GameObject selectControlGO;
    int idSelected;

    void Awake()
    {
        selectControlGO = transform.GetChild(0).gameObject;
    }

    void OnEnable()
    {
        if (PlayerPrefs.GetInt("IsFirstTimeSoccer", 0) == 0)
        {
            selectControlGO.SetActive(true);
            PlayerPrefs.SetInt("IsFirstTimeSoccer", 1);
        }
    }
    public void ControlSelected(int id)
    {
        // Stays 0 if accept is pressed before any choice.
        idSelected = id;
    }

    public void AcceptSelectedControl()
    {
        GameGlobalsSoccer.controlType = idSelected;
        PlayerPrefs.SetInt("SoccerControlType", idSelected);
        gameObject.SetActive(false);
        if (EventManager.instance != null)
        {
            EventManager.instance.OnControlTypeChangedTriggerEvent();
        }
    }
}
