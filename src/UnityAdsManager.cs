using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour {

    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        #if UNITY_ADS
            Advertisement.Initialize(Advertisement.gameId, false);
        #endif
    }

    public bool IsReady()
	{
        #if UNITY_ADS
            return Advertisement.IsReady();
        #else
            return false;
        #endif
	}

    public void ShowSimpleAd()
    {
        Debug.Log("Simple ADs");
        #if UNITY_ADS
            if (!Advertisement.isInitialized)
            {
                Initialize();
            }
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
        #endif

	}

    // Use placement as source to the VideoAd
    public void ShowRewardedAd()
    {
        Debug.Log("Rewarded ADs");
        #if UNITY_ADS
            if (!Advertisement.isInitialized)
            {
                Initialize();
            }

            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions
                {
                    resultCallback = HandleShowResult
                };

                Advertisement.Show("rewardedVideo", options);
            }
        #endif
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Adman.CastGetReward();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
