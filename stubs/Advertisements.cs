// Stand-in for the Unity Ads service (UnityEngine.Advertisements): only the members that AdsManager calls. No ad
// service is reached and nothing is shown: each call logs what it does. Placements are ready once initialized,
// unless a test sets Advertisement.noFill; a shown ad ends as Advertisement.result says, Finished unless a test sets it.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished, Skipped, Failed }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool noFill;
        public static ShowResult result;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("Unity Ads initialized");
        }

        public static bool IsReady(string placementId) => isInitialized && !noFill;

        public static void Show(string placementId, ShowOptions options = null)
        {
            Debug.Log("Unity Ads " + placementId + " shown: " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}
