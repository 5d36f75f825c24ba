// Stand-in for the Audience Network SDK (namespace AudienceNetwork): banners, interstitials and native ads
// load at once as blank ads and raise the delegates the scripts set; a native ad's call-to-action buttons
// raise its click. No network.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
    public enum AdSize
    {
        BANNER_HEIGHT_50
    }

    public static class AdSettings
    {
        static List<string> devices;
        public static List<string> testDevices
        {
            get { return devices ?? (devices = new List<string>()); }
        }

        public static void AddTestDevice(string deviceID)
        {
            if (!testDevices.Contains(deviceID))
            {
                testDevices.Add(deviceID);
            }
        }
    }

    public class AdView : IDisposable
    {
        public Action AdViewDidLoad;
        public Action<string> AdViewDidFailWithError;
        public Action AdViewWillLogImpression;
        public Action AdViewDidClick;

        public string placementId { get; private set; }
        public bool isLoaded { get; private set; }
        bool disposed;

        public AdView(string placementId, AdSize size)
        {
            this.placementId = placementId;
        }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            if (disposed || string.IsNullOrEmpty(placementId))
            {
                if (AdViewDidFailWithError != null) AdViewDidFailWithError("No placement id or disposed ad.");
                return;
            }
            isLoaded = true;
            if (AdViewDidLoad != null) AdViewDidLoad();
        }

        /// <summary>
        /// The y argument is ignored and nothing is drawn, and each call while loaded raises the
        /// impression again. The SDK instead places the banner at height y on screen.
        /// </summary>
        public bool Show(double y)
        {
            if (!isLoaded || disposed)
            {
                return false;
            }
            if (AdViewWillLogImpression != null) AdViewWillLogImpression();
            return true;
        }

        public void Dispose()
        {
            disposed = true;
            isLoaded = false;
        }

        public static implicit operator bool(AdView adView)
        {
            return adView != null && !adView.disposed;
        }
    }

    public class InterstitialAd : IDisposable
    {
        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action InterstitialAdWillLogImpression;
        public Action InterstitialAdDidClick;

        public string placementId { get; private set; }
        public bool isLoaded { get; private set; }
        bool disposed;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            if (disposed || string.IsNullOrEmpty(placementId))
            {
                if (InterstitialAdDidFailWithError != null) InterstitialAdDidFailWithError("No placement id or disposed ad.");
                return;
            }
            isLoaded = true;
            if (InterstitialAdDidLoad != null) InterstitialAdDidLoad();
        }

        // A loaded ad is shown once.
        public bool Show()
        {
            if (!isLoaded || disposed)
            {
                return false;
            }
            isLoaded = false;
            if (InterstitialAdWillLogImpression != null) InterstitialAdWillLogImpression();
            return true;
        }

        public void Dispose()
        {
            disposed = true;
            isLoaded = false;
        }
    }

    public class NativeAd : IDisposable
    {
        public Action NativeAdDidLoad;
        public Action<string> NativeAdDidFailWithError;
        public Action NativeAdWillLogImpression;
        public Action NativeAdDidClick;

        public string placementId { get; private set; }
        public bool isLoaded { get; private set; }
        public GameObject registeredObject { get; private set; }

        // A blank ad: empty texts and no image URLs; the images load as blank textures.
        public string Title { get; private set; }
        public string SocialContext { get; private set; }
        public string CallToAction { get; private set; }
        public string IconImageURL { get; private set; }
        public string CoverImageURL { get; private set; }
        public Sprite IconImage { get; private set; }
        public Sprite CoverImage { get; private set; }

        Button[] registeredButtons;
        bool disposed;

        public NativeAd(string placementId)
        {
            this.placementId = placementId;
        }

        // The call-to-action buttons raise the click delegate when pressed.
        public void RegisterGameObjectForImpression(GameObject gameObject, Button[] callToActionButtons)
        {
            registeredObject = gameObject;
            registeredButtons = callToActionButtons;
            if (callToActionButtons == null)
            {
                return;
            }
            foreach (Button button in callToActionButtons)
            {
                if (button != null)
                {
                    button.onClick.AddListener(ExternalClick);
                }
            }
        }

        public void LoadAd()
        {
            if (disposed || string.IsNullOrEmpty(placementId))
            {
                if (NativeAdDidFailWithError != null) NativeAdDidFailWithError("No placement id or disposed ad.");
                return;
            }
            Title = string.Empty;
            SocialContext = string.Empty;
            CallToAction = string.Empty;
            IconImageURL = string.Empty;
            CoverImageURL = string.Empty;
            isLoaded = true;
            if (NativeAdDidLoad != null) NativeAdDidLoad();
            if (registeredObject != null && NativeAdWillLogImpression != null) NativeAdWillLogImpression();
        }

        /// <summary>
        /// The URL is ignored and nothing is downloaded: after one frame a 1 by 1 blank sprite is
        /// set. The SDK instead fetches the image from the URL.
        /// </summary>
        public IEnumerator LoadIconImage(string url)
        {
            yield return null;
            IconImage = BlankSprite();
        }

        public IEnumerator LoadCoverImage(string url)
        {
            yield return null;
            CoverImage = BlankSprite();
        }

        static Sprite BlankSprite()
        {
            Texture2D texture = new Texture2D(1, 1);
            return Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        }

        public void ExternalClick()
        {
            if (isLoaded && !disposed && NativeAdDidClick != null) NativeAdDidClick();
        }

        public void Dispose()
        {
            disposed = true;
            if (registeredButtons == null)
            {
                return;
            }
            foreach (Button button in registeredButtons)
            {
                if (button != null)
                {
                    button.onClick.RemoveListener(ExternalClick);
                }
            }
        }

        public static implicit operator bool(NativeAd nativeAd)
        {
            return nativeAd != null && !nativeAd.disposed;
        }
    }
}

namespace AudienceNetwork.Utility
{
    public static class AdUtility
    {
        public static double height()
        {
            return Screen.height;
        }
    }
}
