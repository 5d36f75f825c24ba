using UnityEngine;

/// <summary>
/// Holds the house-ad (AdsKraken) settings that AdsKrakenManager reads when it preloads.
/// </summary>
public class AdmanReader : MonoBehaviour
{
    public static AdmanReader instance;

    [Header("AdsKraken")]
    // Link and image of the house ad.
    public string androidAdsKrakenUrl;

    public string androidAdsKrakenTexture;

    private void Awake()
    {
        instance = this;
    }
}
