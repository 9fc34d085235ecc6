// Stand-in for UnityEngine.Advertisements, the ad service: there is no ad network. A video is
// ready, and is watched to the end, unless the host or a test has said that none is ready.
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
        /// <summary>Stand-in only: set by the host or a test.</summary>
        public static bool videoReady = true;

        public static bool IsReady(string placementId) { return videoReady; }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement shown " + placementId);
            options.resultCallback(videoReady ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
