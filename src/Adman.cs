using UnityEngine;

/// <summary>
/// Ad mediator of scene 0, kept across scene loads (one instance; a later copy destroys itself).
/// It drives the ad managers on its own object or its children: AdMob for the banner (Audience
/// Network when there is no AdMob), AdMob, Audience Network, Unity Ads and AdsKraken in that order
/// for interstitials, and Unity Ads for rewarded videos, whose reward arrives through OnGetReward.
/// </summary>
public class Adman : MonoBehaviour
{
    public static Adman instance;

    public delegate void EventHandler();
    public static event EventHandler OnGetReward;

    [Header("Ad Managers")]
    public UnityAdsManager unityAds;
    public AdmobManager admob;
    public AudienceNetworkManager audienceNetwork;
    public AdsKrakenManager adsKraken;

    private bool bannerCreated;

    public static void CastGetReward()
    {
        if (OnGetReward != null)
            OnGetReward();
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        if (unityAds == null)
            unityAds = GetComponentInChildren<UnityAdsManager>();
        if (admob == null)
            admob = GetComponentInChildren<AdmobManager>();
        if (audienceNetwork == null)
            audienceNetwork = GetComponentInChildren<AudienceNetworkManager>();
        if (adsKraken == null)
            adsKraken = GetComponentInChildren<AdsKrakenManager>();
    }

    private void Start()
    {
        // The house ad takes its link and image from AdmanReader.
        if (adsKraken != null && AdmanReader.instance != null && !string.IsNullOrEmpty(AdmanReader.instance.androidAdsKrakenTexture))
            adsKraken.PreLoadAd();
    }

    public bool CheckRewardedAdIsReady()
    {
        return unityAds != null && unityAds.IsReady();
    }

    public void ShowRewardedAd()
    {
        if (unityAds != null)
            unityAds.ShowRewardedAd();
    }

    /// <summary>
    /// Shows the first interstitial that is ready. When none of the networks has one loaded, both
    /// are asked to load for the next call.
    /// </summary>
    public void ShowInterstitial()
    {
        if (admob != null && admob.interstitialIsLoaded)
        {
            admob.ShowInterstitial();
            return;
        }

        if (audienceNetwork != null && audienceNetwork.interstitialIsLoaded)
        {
            audienceNetwork.ShowInterstitial();
            return;
        }

        if (admob != null)
            admob.LoadInterstitial();
        if (audienceNetwork != null)
            audienceNetwork.LoadInterstitial();

        if (unityAds != null && unityAds.IsReady())
            unityAds.ShowSimpleAd();
        else if (adsKraken != null && adsKraken.IsReady())
            adsKraken.ShowInterstitial();
    }

    public void ShowBanner()
    {
        if (admob != null)
        {
            // AdmobManager needs its banner created once before showing or hiding it.
            if (!bannerCreated)
            {
                admob.CreateBanner();
                bannerCreated = true;
            }

            admob.ShowBanner();
        }
        else if (audienceNetwork != null)
        {
            audienceNetwork.LoadBanner();
        }
    }

    public void HideBanner()
    {
        if (admob != null)
        {
            if (bannerCreated)
                admob.HideBanner();
        }
        else if (audienceNetwork != null)
        {
            audienceNetwork.DestroyBanner();
        }
    }
}
