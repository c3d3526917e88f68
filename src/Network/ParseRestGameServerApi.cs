using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Models;
using Assets.Scripts.Network.Models;
using UnityEngine;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// Client of the game server's user store (Parse REST): the user, its settings, money
    /// purchases and achievements. The user's local copy is kept in PlayerPrefs.
    /// </summary>
    public class ParseRestGameServerApi
    {
        private const string LocalUserDataKey = "LocalUserData";

        public ParseUser User { get; set; }

        public bool ReadyToPlay { get; set; }

        public string LocalUserData
        {
            get { return PlayerPrefs.HasKey(LocalUserDataKey) ? PlayerPrefs.GetString(LocalUserDataKey) : string.Empty; }
        }

        public static string EscapeStringValue(string value)
        {
            return value.Replace("\"", "\\\"");
        }

        public void CreateDefaultUserModel()
        {
            User = new ParseUser(Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"), 0);
        }

        public void SignUpAndLogin(string userName, string password)
        {
            throw new NotImplementedException();
        }

        public void LogIn(string userName, string password, string sessionToken)
        {
            throw new NotImplementedException();
        }

        public void LoadReferences(int localRefVersion, GameManager gameManager, ReferencesLoader loader)
        {
            throw new NotImplementedException();
        }

        public JSONObject GetSettings()
        {
            return User.Settings;
        }

        public void SendSettings(JSONObject settings)
        {
            throw new NotImplementedException();
        }

        public void WriteMoneyPurchase(string transactionId)
        {
            throw new NotImplementedException();
        }

        public void SetAchievementsProgress(Dictionary<AchievementType, Achievement> achievements, string prefsKey)
        {
            throw new NotImplementedException();
        }
    }
}
