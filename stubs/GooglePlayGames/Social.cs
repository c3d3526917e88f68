// Stand-in for UnityEngine (the Unity engine): Social and UnityEngine.SocialPlatforms, served by the Google Play Games stand-in.
using System;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Get-only and fixed to PlayGamesPlatform.Instance, unlike Unity, where Social.Active can
        /// also be assigned.
        /// </summary>
        public static ISocialPlatform Active
        {
            get { return PlayGamesPlatform.Instance; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }
    }
}
