// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): no ad network here; an ad is
// always ready and "plays" at once, ending with the result below.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>How the next ads end: Finished, unless a test sets Skipped or Failed.</summary>
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady() => true;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad " + placementId + ": " + result);
            options.resultCallback?.Invoke(result);
        }
    }
}
