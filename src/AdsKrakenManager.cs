/*
 * Draws a full-screen interstitial with Unity's immediate-mode GUI, using a texture and link that
 * PreLoadAd takes from AdmanReader. ShowInterstitial makes the ad visible, but only in the scene
 * named by insideScene. While the ad is visible the EventSystem is turned off, so the UI
 * underneath ignores input. Either button turns the EventSystem back on and hides the ad, and the
 * full-screen button also opens url.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class AdsKrakenManager : MonoBehaviour
{
    /// <summary>
    /// Set by Start once the rectangles are sized to the screen; IsReady reports it.
    /// </summary>
    bool isReady = false;

    [Header("Scene")]
    [Tooltip("Inside which scene will be adsKraken active?")]
    public string insideScene;

    [Header("Textures")]
    public Texture interstitial;
    public Texture closeButton;

    Rect interstitialCoords;
    Rect closeButtonCoords;

    bool isVisible = false;

    EventSystem currentEventSystem;

    [Header("Link")]
    public string url = "www.google.com";

    /// <summary>
    /// Remembers the last value written to the EventSystem, so OnOffEventSystem writes only when
    /// the requested state changes.
    /// </summary>
    bool esState = true;

    void Start()
    {

        interstitialCoords = new Rect(0, 0, Screen.width, Screen.height);
        // The close button is a square one tenth of the screen width in the top-left corner, for
        // example 108 by 108 on a 1080-wide screen.
        closeButtonCoords = new Rect(0, 0, Screen.width / 10, Screen.width / 10);
        isReady = true;
    }

    void OnGUI()
    {
        if (!isVisible)
            return;

        OnOffEventSystem(false);

        GUI.DrawTexture(interstitialCoords, interstitial);

        if (GUI.Button(closeButtonCoords, closeButton, new GUIStyle()))
        {
            Debug.Log("Close Ad");
            OnOffEventSystem(true);
            isVisible = false;
        }

        if (GUI.Button(interstitialCoords, string.Empty, new GUIStyle()))
        {
            Debug.Log("Click Ad");
            OnOffEventSystem(true);
            Application.OpenURL(url);
            isVisible = false;
        }
    }

    void OnOffEventSystem(bool onOff)
    {
        // EventSystem.current is captured on first use and reused afterwards.
        if (currentEventSystem == null)
            currentEventSystem = EventSystem.current;

        if (esState != onOff)
        {
            currentEventSystem.enabled = onOff;
            esState = onOff;
        }
    }

    public void PreLoadAd()
    {
        url = AdmanReader.instance.androidAdsKrakenUrl;
        StartCoroutine(GetTexture(AdmanReader.instance.androidAdsKrakenTexture));
    }

    IEnumerator GetTexture(string textureUrl)
    {
        WWW www = new WWW(textureUrl);
        yield return www;
        // On a download error the previous interstitial texture stays in place.
        if (string.IsNullOrEmpty(www.error))
        {
            interstitial = www.texture;
        }
        yield return new WaitForEndOfFrame();
    }

    public void ShowInterstitial()
    {
        if (SceneManager.GetActiveScene().name != insideScene)
            return;

        isVisible = true;
    }

    public bool IsReady()
    {
        return isReady;
    }
}
