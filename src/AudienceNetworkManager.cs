/*
 * Runs Audience Network banner and interstitial ads, using the placement ids that
 * AudienceNetworkIds returns for the chosen optimisation. Start schedules a first interstitial
 * load after two seconds. Each LoadInterstitial disposes the previous ad object and builds a new
 * one, whose load callback sets interstitialIsLoaded. ShowInterstitial either presents the loaded
 * ad and clears the flag or starts a load when none is ready. The banner is built on demand and
 * placed at the bottom of the screen once it loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AudienceNetwork;

public class AudienceNetworkManager : MonoBehaviour {

    [Header("Setup")]
    public AudienceNetworkIds.adOptimization optimization;

    AdView adView;
    InterstitialAd interstitialAd;
    /// <summary>
    /// Set true by the interstitial load callback and cleared by ShowInterstitial after showing; a
    /// failed load does not touch it.
    /// </summary>
    public bool interstitialIsLoaded;

    void Start () {
        AntePreLoadAd();
    }

    public void AntePreLoadAd()
    {
        StartCoroutine(preLoad());
    }

    IEnumerator preLoad()
    {
        yield return new WaitForSeconds(2.0f);
        LoadInterstitial();
    }

    public void LoadBanner()
    {
        adView = new AdView(AudienceNetworkIds.GetId(AudienceNetworkIds.adType.banner, optimization), AdSize.BANNER_HEIGHT_50);
        adView.Register(gameObject);
        adView.AdViewDidLoad = (delegate ()
        {
            Debug.Log("Banner loaded.");
            // Places the 50-high banner against the bottom edge: when height() returns 800, the
            // banner is shown at 750.
            adView.Show(AudienceNetwork.Utility.AdUtility.height() - 50);
        });
        adView.AdViewDidFailWithError = delegate (string error)
        {
            Debug.Log("Banner failed to load with error: " + error);
        };
        adView.AdViewWillLogImpression = delegate ()
        {
            Debug.Log("Banner logged impression.");
        };
        adView.AdViewDidClick = delegate ()
        {
            Debug.Log("Banner clicked.");
        };
        adView.LoadAd();
    }

    public void DestroyBanner()
    {
        if (adView)
        {
            adView.Dispose();
        }

        Debug.Log("Banner was destroyed!");
    }

    public void LoadInterstitial()
    {
        Debug.Log("Loading interstitial ad...");
        // Every load disposes the previous InterstitialAd and creates a new one.
        DestroyInterstitial();
        interstitialAd = new InterstitialAd(AudienceNetworkIds.GetId(AudienceNetworkIds.adType.insterstitial, optimization));
        interstitialAd.Register(gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        interstitialAd.InterstitialAdDidLoad = (delegate ()
        {
            Debug.Log("Interstitial ad loaded.");
            this.interstitialIsLoaded = true;
            Debug.Log("Ad loaded. Click show to present!");
        });
        interstitialAd.InterstitialAdDidFailWithError = delegate (string error)
        {
            Debug.Log("Interstitial ad failed to load with error: " + error);
            Debug.Log("Interstitial ad failed to load. Check console for details.");
        };
        interstitialAd.InterstitialAdWillLogImpression = delegate ()
        {
            Debug.Log("Interstitial ad logged impression.");
        };
        interstitialAd.InterstitialAdDidClick = delegate ()
        {
            Debug.Log("Interstitial ad clicked.");
        };

        // Initiate the request to load the ad.
        interstitialAd.LoadAd();
    }

    public void ShowInterstitial()
    {
        if (interstitialIsLoaded)
        {
            interstitialAd.Show();
            // Clearing the flag makes the next call load a new ad instead of showing this one
            // again.
            interstitialIsLoaded = false;
        }
        else
        {
            // With nothing loaded this only requests a load, and the ad appears on a later call.
            LoadInterstitial();
        }
    }

    private void DestroyInterstitial()
    {
        if (interstitialAd != null)
        {
            interstitialAd.Dispose();
        }

        Debug.Log("InterstitialAdTest was destroyed!");
    }
}
