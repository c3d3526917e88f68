// Stand-in for Google Play Games (GooglePlayGames): the sign-in service; not signed in unless a test signs in.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static readonly Dictionary<string, double> _progress = new Dictionary<string, double>();
        private static bool _signedIn;

        static PlayGamesPlatform()
        {
            Instance = new PlayGamesPlatform();
            Frames.ResetDone += () =>
            {
                _signedIn = false;
                _progress.Clear();
            };
        }

        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>Stand-in only: a test signs the player in.</summary>
        public static void StandInSignIn()
        {
            _signedIn = true;
        }

        /// <summary>Stand-in only: the progress reported per achievement id (percent, or summed steps).</summary>
        public static IReadOnlyDictionary<string, double> StandInProgress
        {
            get { return _progress; }
        }

        public ILocalUser localUser
        {
            get { return new LocalUser(); }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (_signedIn)
            {
                _progress[achievementID] = progress;
            }
            callback(_signedIn);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (_signedIn)
            {
                double current;
                _progress.TryGetValue(achievementID, out current);
                _progress[achievementID] = current + steps;
            }
            callback(_signedIn);
        }

        /// <summary>
        /// The body is empty, so nothing is shown, unlike Google Play Games, which opens the
        /// achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return _signedIn; }
            }
        }
    }
}
