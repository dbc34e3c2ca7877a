// Stand-in for Unity's social platform interfaces.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Empty here, unlike Unity's IAchievement, which declares members such as id and
    /// percentCompleted.
    /// </summary>
    public interface IAchievement
    {
    }
}
