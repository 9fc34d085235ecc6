// Stand-in for GameAnalyticsSDK, the analytics service: there is no service here, so each event
// is reported through Debug.Log.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("GameAnalytics design event " + eventName);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
        {
            Debug.Log("GameAnalytics progression " + status + " " + progression01 + ":" + progression02 + ":" + progression03);
        }
    }
}
