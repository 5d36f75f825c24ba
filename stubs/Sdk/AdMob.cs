// Stand-in for the AdMob plugin (GoogleMobileAd, GoogleMobileAdBanner, GADBannerSize): banners and
// interstitials load at once and are blank; a shown interstitial is closed at once. No network.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize
{
    SMART_BANNER
}

public class GoogleMobileAdBanner
{
    public int id { get; private set; }
    public bool IsLoaded { get; private set; }
    public bool IsOnScreen { get; private set; }
    public bool ShowOnLoad = true;

    public GoogleMobileAdBanner(int id)
    {
        this.id = id;
    }

    internal void Load()
    {
        IsLoaded = true;
        if (ShowOnLoad)
        {
            IsOnScreen = true;
        }
    }

    public void Show()
    {
        ShowOnLoad = true;
        if (IsLoaded)
        {
            IsOnScreen = true;
        }
    }

    public void Hide()
    {
        IsOnScreen = false;
    }

    public void Refresh()
    {
    }

    internal void Destroy()
    {
        IsOnScreen = false;
        IsLoaded = false;
    }
}

public static class GoogleMobileAd
{
    public static event Action OnInterstitialLoaded;
    public static event Action OnInterstitialFailedLoading;
    public static event Action OnInterstitialClosed;

    public static bool IsInited { get; private set; }

    // Host-visible state: the live banners and the interstitials shown so far.
    static Dictionary<int, GoogleMobileAdBanner> bannerList;
    public static Dictionary<int, GoogleMobileAdBanner> banners
    {
        get { return bannerList ?? (bannerList = new Dictionary<int, GoogleMobileAdBanner>()); }
    }
    public static bool interstitialLoaded { get; private set; }
    public static int interstitialsShown { get; private set; }

    static int nextBannerId;

    public static void Init()
    {
        IsInited = true;
    }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        GoogleMobileAdBanner banner = new GoogleMobileAdBanner(++nextBannerId);
        banners[banner.id] = banner;
        banner.Load();
        return banner;
    }

    public static void DestroyBanner(int id)
    {
        GoogleMobileAdBanner banner;
        if (banners.TryGetValue(id, out banner))
        {
            banner.Destroy();
            banners.Remove(id);
        }
    }

    public static void LoadInterstitialAd()
    {
        if (!IsInited)
        {
            if (OnInterstitialFailedLoading != null) OnInterstitialFailedLoading();
            return;
        }
        interstitialLoaded = true;
        // The loaded event fires inside this call, before it returns, whereas the plugin raises it
        // later, once the network answers.
        if (OnInterstitialLoaded != null) OnInterstitialLoaded();
    }

    // Loads an interstitial and shows it as soon as it is loaded.
    public static void StartInterstitialAd()
    {
        LoadInterstitialAd();
        ShowInterstitialAd();
    }

    public static void ShowInterstitialAd()
    {
        if (!interstitialLoaded)
        {
            return;
        }
        interstitialLoaded = false;
        interstitialsShown++;
        if (OnInterstitialClosed != null) OnInterstitialClosed();
    }
}
