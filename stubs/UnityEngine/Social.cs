// Stand-in for the Unity engine (UnityEngine.Social): the active social platform; by default a local one that signs in a local player and keeps reports in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform s_Active;

        public static ISocialPlatform Active
        {
            get { return s_Active ?? (s_Active = new LocalSocialPlatform()); }
            set { s_Active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }

    /// <summary>A platform with a local player: sign-in always succeeds; scores and achievement progress are kept in memory.</summary>
    internal sealed class LocalSocialPlatform : ISocialPlatform
    {
        private readonly LocalUser m_User = new LocalUser();
        internal readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        internal readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

        public ILocalUser localUser { get { return m_User; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            var ok = m_User.authenticated && !string.IsNullOrEmpty(achievementID);
            if (ok) Achievements[achievementID] = Math.Max(progress, Achievements.TryGetValue(achievementID, out var p) ? p : 0);
            callback?.Invoke(ok);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            var ok = m_User.authenticated && !string.IsNullOrEmpty(board);
            if (ok) Scores[board] = Math.Max(score, Scores.TryGetValue(board, out var s) ? s : long.MinValue);
            callback?.Invoke(ok);
        }

        public void ShowAchievementsUI() { Debug.Log("ShowAchievementsUI: " + Achievements.Count + " achievement(s)"); }

        public void ShowLeaderboardUI() { Debug.Log("ShowLeaderboardUI: " + Scores.Count + " leaderboard(s)"); }

        internal void SignOut() { m_User.m_Authenticated = false; }

        private sealed class LocalUser : ILocalUser
        {
            internal bool m_Authenticated;

            public bool authenticated { get { return m_Authenticated; } }
            public string userName { get { return "LocalPlayer"; } }
            public string id { get { return "local-player"; } }

            public void Authenticate(Action<bool> callback)
            {
                m_Authenticated = true;
                callback?.Invoke(true);
            }

            public void Authenticate(Action<bool, string> callback)
            {
                m_Authenticated = true;
                callback?.Invoke(true, null);
            }
        }
    }
}
