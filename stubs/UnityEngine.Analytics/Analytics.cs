// Stand-in for Unity Analytics (UnityEngine.Analytics): records nothing.
using System;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0,
        NotInitialized = 1,
        AnalyticsDisabled = 2,
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) { return AnalyticsResult.AnalyticsDisabled; }
    }

    public static class DataPrivacy
    {
        /// <summary>Nothing is recorded, so the player counts as opted out.</summary>
        public static void GetOptOutStatus(Action<bool> optOutAction) { optOutAction?.Invoke(true); }

        /// <summary>There is no analytics service to ask, so this always fails.</summary>
        public static void FetchPrivacyUrl(Action<string> success, Action<string> failure = null)
        {
            failure?.Invoke("analytics service not available");
        }
    }
}
