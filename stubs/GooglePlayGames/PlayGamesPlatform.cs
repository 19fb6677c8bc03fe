// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): signs in a local player; saved games are files under GAME_DATA_DIR; scores and achievements are kept in memory.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform s_Instance;

        private readonly LocalSocialPlatform m_Local = new LocalSocialPlatform();
        private readonly SavedGameFiles m_SavedGames;

        /// <summary>
        /// The configuration is ignored, so saved games work even when EnableSavedGames was not
        /// set, unlike the plugin, which needs it enabled.
        /// </summary>
        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            m_SavedGames = new SavedGameFiles(() => m_Local.localUser.authenticated);
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return s_Instance ?? (s_Instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration)); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            s_Instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        internal static void ResetInstance() { s_Instance = null; }

        public ISavedGameClient SavedGame { get { return m_SavedGames; } }

        public ILocalUser localUser { get { return m_Local.localUser; } }

        public void SignOut() { m_Local.SignOut(); }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            m_Local.ReportProgress(achievementID, progress, callback);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            m_Local.ReportScore(score, board, callback);
        }

        public void ShowAchievementsUI() { m_Local.ShowAchievementsUI(); }

        public void ShowLeaderboardUI() { m_Local.ShowLeaderboardUI(); }
    }
}
