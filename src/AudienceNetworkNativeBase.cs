/*
 * Requests one Audience Network native ad on Awake and exposes its text and images for a subclass
 * to display. The load callback copies the title, social context and call-to-action text, then
 * starts coroutines that fetch the icon and the cover. Update polls for both images, marks the ad
 * loaded once they arrive, and calls the overridable AssignData every frame.
 */
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class AudienceNetworkNativeBase : MonoBehaviour
{
    [Header("Setup")]
    public AudienceNetworkIds.adOptimization optimization;

    [Header("Texts")]
    public string title = null;

    public string socialContext = null;

    public string buttonText = null;

    [Header("Images")]
    public Sprite icon = null;

    public Sprite cover = null;

    [Header("Buttons")]
    public Button[] callToActionButtons = null;

    protected bool isLoadedR = false;
    /// <summary>
    /// Setting isLoaded to true also calls AssignData right away.
    /// </summary>
    public bool isLoaded { get { return isLoadedR; } set { isLoadedR = value; if (isLoadedR) { AssignData(); } } }

    NativeAd nativeAd;

    void Awake()
    {
        isLoaded = false;

        // The placement id follows the optimization chosen in the Inspector, and the
        // call-to-action buttons are registered together with this object.
        nativeAd = new NativeAd(AudienceNetworkIds.GetId(AudienceNetworkIds.adType.native, optimization));
        nativeAd.RegisterGameObjectForImpression(gameObject, callToActionButtons);

        nativeAd.NativeAdDidLoad = (delegate ()
        {
            Debug.Log("Native ad loaded.");

            Debug.Log("Loading images...");

            StartCoroutine(nativeAd.LoadIconImage(nativeAd.IconImageURL));
            StartCoroutine(nativeAd.LoadCoverImage(nativeAd.CoverImageURL));

            Debug.Log("Images loaded.");

            title = nativeAd.Title;
            socialContext = nativeAd.SocialContext;
            buttonText = nativeAd.CallToAction;

        });

        nativeAd.NativeAdDidFailWithError = delegate (string error)
        {
            Debug.Log("Native ad failed to load with error: " + error);
        };


        nativeAd.NativeAdWillLogImpression = (delegate ()
        {
            Debug.Log("Native ad logged impression.");
        });
        nativeAd.NativeAdDidClick = (delegate ()
        {
            Debug.Log("Native ad clicked.");
        });

        nativeAd.LoadAd();
    }

    void Update()
    {
        // The image downloads run as coroutines, so Update waits until both the icon and the cover
        // exist before copying them.
        if (nativeAd.IconImage != null && nativeAd.CoverImage != null)
        {
            icon = nativeAd.IconImage;
            cover = nativeAd.CoverImage;
            if (isLoaded == false)
            {
                isLoaded = true;
            }
        }

        AssignData();
    }

    public void AdClick()
    {
        nativeAd.ExternalClick();
    }

    void OnDestroy()
    {
        if (nativeAd)
        {
            nativeAd.Dispose();
        }
        Debug.Log("NativeAdTest was destroyed!");
    }

    /// <summary>
    /// Ready only once Update has copied both sprites; the text fields alone do not count.
    /// </summary>
    public bool IsReady()
    {
        bool res = false;

        if ((icon != null) && (cover != null))
        {
            res = true;
        }
        
        return res;
    }

    public virtual void AssignData()
    {

    }
}
