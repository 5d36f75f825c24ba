// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): a video shown here is blank and plays to its
// end at once, so the result callback is raised with Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static string gameId = string.Empty;
        public static bool isInitialized { get; private set; }

        // Host-visible count of the ads shown.
        public static int shownCount { get; private set; }

        public static void Initialize(string appId, bool testMode)
        {
            gameId = appId;
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show()
        {
            Show(null, null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ShowResult.Failed;
            if (isInitialized)
            {
                shownCount++;
                result = ShowResult.Finished;
            }
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
