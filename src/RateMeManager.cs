/*
 * Runs the rate-me panel. Star toggles fill up on hover, their count becomes the rating, and the
 * Rate button opens the platform's store page only when enough stars are lit. Start wires the
 * listeners and takes the initial count. ShowRate opens the panel until Rate has been pressed
 * once, which sets a PlayerPrefs flag that later calls check.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class RateMeManager : MonoBehaviour {

    [Header("Setup")]
    public GameObject rateMePanel;

    public int starsRequired = 3;
    public string googlePlayUrl;
    public string iOsUrl;

    [Header("Buttons")]
    public Button rateButton;
    public Button laterButton;

    [Header("Stars")]
    public List<Toggle> starsToggles;

    public static RateMeManager instance;
    /// <summary>
    /// Replaced by the lit-star count in Start and after each change of a toggle that has the value
    /// listener.
    /// </summary>
    private int currentRate = 1;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        SetupRateMe();
        CountStars(true);
	}

    void SetupRateMe()
    {
        // Starts at index 1, so the first toggle gets neither the value listener nor the hover
        // trigger.
        for (int i = 1; i < starsToggles.Count; i++)
        {
            starsToggles[i].onValueChanged.AddListener(CountStars);

            var eventTrigger = starsToggles[i].gameObject.AddComponent<EventTrigger>();
            var entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerEnter;
            entry.callback.AddListener((data) => { OnChangeBaseEventData(data); });
            eventTrigger.triggers.Add(entry);
        }

        if (rateButton != null)
            rateButton.onClick.AddListener(ButtonRate);

        if (laterButton != null)
            laterButton.onClick.AddListener(ButtonLater);
    }

    public void OnChangeBaseEventData(BaseEventData data)
    {
        OnChangeToggle(((PointerEventData)data).pointerEnter.GetComponentInParent<Toggle>());
    }

    /// <summary>
    /// Toggles are matched by name, so names must be unique. Hovering the third of five stars turns
    /// the first two on and the last two off, and leaves the third unchanged; setting isOn raises
    /// onValueChanged, so CountStars reruns.
    /// </summary>
    public void OnChangeToggle(Toggle current)
    {
        bool afterCurrent = false;

        for (int i = 0; i < starsToggles.Count; i++)
        {
            if (starsToggles[i].name == current.name)
            {
                afterCurrent = true;
            }

            if (afterCurrent && current.name != starsToggles[i].name)
            {
                starsToggles[i].isOn = false;
            }
            else if (current.name != starsToggles[i].name)
            {
                starsToggles[i].isOn = true;
            }
        }
    }

    /// <summary>
    /// Count stars when new toggle is on!
    /// </summary>
    public void CountStars(bool b)
    {
        int starsOn = 0;
        for (int i = 0; i < starsToggles.Count; i++)
        {
            if (starsToggles[i].isOn)
            {
                starsOn++;
            }
        }

        currentRate = starsOn;
    }


    public void ButtonRate()
    {
        string storeUrl = Application.platform == RuntimePlatform.IPhonePlayer ? iOsUrl : googlePlayUrl;

        rateMePanel.SetActive(false);

        // With the default starsRequired of 3, four stars open the store while two only close the
        // panel; the flag below is set either way.
        if (currentRate >= starsRequired)
        {
            Application.OpenURL(storeUrl);
        }

        PlayerPrefs.SetInt("RateValue", 1);

        AnalyticsManager.instance.SendEvent("RateMe", "Rate " + currentRate);
    }


    public void ButtonLater()
    {
        rateMePanel.SetActive(false);
        AnalyticsManager.instance.SendEvent("RateMe", "Later");
    }

    public void ShowRate()
    {
        if (PlayerPrefs.GetInt("RateValue", 0) == 0)
        {
            rateMePanel.SetActive(true);
        }
    }
}
