// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): the social platform and user interfaces.
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unlike Unity's ISocialPlatform, this one lacks the members that load users, scores and
    /// achievements.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        bool authenticated { get; }
    }
}
