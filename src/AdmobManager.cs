/*
 * Wraps the GoogleMobileAd plugin for one banner and for interstitial ads. Start initialises the
 * plugin once and requests the first interstitial two seconds later. The load, fail and close
 * events keep interstitialIsLoaded current, and each closed interstitial starts a fresh load so
 * the next one is ready. Every banner method acts on the banner field that CreateBanner assigns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdmobManager : MonoBehaviour {

    /// <summary>
    /// Assigned only by CreateBanner, and the other banner methods dereference it, so CreateBanner
    /// has to run before any of them.
    /// </summary>
    GoogleMobileAdBanner banner;
    /// <summary>
    /// Set true by the loaded event and false by the failed-load event; ShowInterstitial reads it
    /// to choose between showing and loading.
    /// </summary>
    public bool interstitialIsLoaded;
    public GADBannerSize size = GADBannerSize.SMART_BANNER;
    public TextAnchor anchor = TextAnchor.LowerCenter;

    /// <summary>
    /// Handlers are attached here and detached in OnDisable, so a disabled or destroyed object gets
    /// no interstitial callbacks.
    /// </summary>
    void OnEnable()
    {
        //Ads Interstitial
        GoogleMobileAd.OnInterstitialLoaded += HandleOnInterstitialLoaded;
        GoogleMobileAd.OnInterstitialFailedLoading += HandleOnInterstitialLoadFail;
        GoogleMobileAd.OnInterstitialClosed += HandleOnInterstitialClosed;
    }

    void OnDisable()
    {
        //Ads Interstitial
        GoogleMobileAd.OnInterstitialLoaded -= HandleOnInterstitialLoaded;
        GoogleMobileAd.OnInterstitialFailedLoading -= HandleOnInterstitialLoadFail;
        GoogleMobileAd.OnInterstitialClosed -= HandleOnInterstitialClosed;
    }

    void Start()
    {
        // Init and the first preload run only while the plugin is uninitialised, so a later
        // AdmobManager skips both.
        if (!GoogleMobileAd.IsInited)
        {
            GoogleMobileAd.Init();
            AntePreLoadAd();
        }

    }

    public void AntePreLoadAd()
    {
        StartCoroutine(preLoad());
    }

    /// <summary>
    /// Delays the first LoadInterstitial call by two seconds after Start.
    /// </summary>
    IEnumerator preLoad()
    {
        yield return new WaitForSeconds(2.0f);
        LoadInterstitial();
    }


    #region Banner Functions

    public void CreateBanner()
    {
        banner = GoogleMobileAd.CreateAdBanner(anchor, size);
        Debug.Log("Button: Create Banner");
    }

    //when banner is loaded to the current scene, you can use code below to show it or not
    public void ShowBanner()
    {
        if (banner.IsLoaded && !banner.IsOnScreen)
        {
            banner.Show();
        }
        Debug.Log("Button: Show Banner");
    }

    //when banner is loaded to the current scene, you can use code below to hide it, refresh or destroy it
    public void HideBanner()
    {
        if (banner.IsLoaded)
        {
            if (banner.IsOnScreen)
            {
                banner.Hide();
            }
        }
        else
        {
            // The banner has not loaded yet, so clearing ShowOnLoad stops it from appearing once
            // loading finishes.
            banner.ShowOnLoad = false;
        }
        Debug.Log("Button: Hide Banner");
    }

    public void RefreshBanner()
    {
        banner.Refresh();
        Debug.Log("Button: Refresh Banner");
    }

    public void DestroyBanner()
    {
        GoogleMobileAd.DestroyBanner (banner.id);
        Debug.Log("Button: Destroy Banner");
    }

    public bool CheckIsBannerLoaded()
    {
        return banner.IsLoaded;
    }

    public bool CheckIsBannerOnScreen()
    {
        return banner.IsOnScreen;
    }

    #endregion

    #region Interstitial Functions

    //you should load interstitial inside "HandleOnInterstitialClosed" event

    public void StartInterstitial()
    {
        GoogleMobileAd.StartInterstitialAd();
        Debug.Log("Button: Start Interstitial");
    }

    void HandleOnInterstitialClosed() 
    {
        Debug.Log(message: "Event: Interstitial Ad was closed");
        // Reloading on close replaces the ad just shown, so the next ShowInterstitial call has
        // fresh content.
        LoadInterstitial();
    }

    void HandleOnInterstitialLoadFail()
    {
        Debug.Log(message: "Event: Interstitial is failed to load");
        this.interstitialIsLoaded = false;
    }

    void HandleOnInterstitialLoaded()
    {
        Debug.Log(message: "Event: Interstitial ad content ready");
        this.interstitialIsLoaded = true;
    }

    public void LoadInterstitial()
    {
        GoogleMobileAd.LoadInterstitialAd();
        Debug.Log("Button: Load Interstitial");
    }

    public void ShowInterstitial()
    {
        if (interstitialIsLoaded)
        {
            GoogleMobileAd.ShowInterstitialAd();
        }
        else
        {
            // With nothing loaded this call only starts a load, and an ad appears only on a later
            // call after the loaded event.
            LoadInterstitial();
        }
        Debug.Log("Button: Show Interstitial");
    }
    #endregion
}
