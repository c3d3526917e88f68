using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Models;
using Assets.Scripts.Network.Models;
using Assets.Scripts.Tools.WorkWithFiles;
using GameServer;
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
            var body = User.GetSerializedJsonToServer();
            body.AddField("username", userName);
            body.AddField("password", password);
            if (ParseUserStore.SignUp(body.ToString()) == null)
            {
                Debug.LogWarning("Sign up failed: " + userName);
                return;
            }
            LogIn(userName, password, string.Empty);
        }

        /// <summary>
        /// The server's record gives the user's id, session and settings; the local copy is then stored.
        /// </summary>
        public void LogIn(string userName, string password, string sessionToken)
        {
            var answer = ParseUserStore.LogIn(userName, password);
            if (answer == null)
            {
                Debug.LogWarning("Log in failed: " + userName);
                return;
            }
            var json = new JSONObject(answer);
            User.Id = MyJsonHelper.GetStringField(json, "objectId");
            User.SessionToken = MyJsonHelper.GetStringField(json, "sessionToken");
            var settings = MyJsonHelper.GetStringField(json, "Settings");
            User.Settings = settings == string.Empty ? null : new JSONObject(settings.Replace(@"\", string.Empty));
            User.IsLoggedIn = true;
            SaveLocalUserData();
            ReadyToPlay = true;
        }

        /// <summary>
        /// The store serves no references, so the loader falls back to the bundled ones.
        /// </summary>
        public void LoadReferences(int localRefVersion, GameManager gameManager, ReferencesLoader loader)
        {
            loader.RefLoadStatus = RefLoadStatus.RefsLoadFailed;
        }

        public JSONObject GetSettings()
        {
            return User.Settings;
        }

        public void SendSettings(JSONObject settings)
        {
            var fields = new JSONObject();
            fields.AddField("Settings", EscapeStringValue(settings.ToString()));
            Update(fields);
        }

        /// <summary>
        /// The transaction joins the user's purchase history and the whole user is written.
        /// </summary>
        public void WriteMoneyPurchase(string transactionId)
        {
            User.RealInAppHistory.Add(transactionId);
            if (Update(User.GetSerializedJsonToServer()))
            {
                SaveLocalUserData();
            }
        }

        public void SetAchievementsProgress(Dictionary<AchievementType, Achievement> achievements, string prefsKey)
        {
            var progress = new JSONObject();
            foreach (var achievement in achievements)
            {
                progress.AddField(achievement.Key.ToString(), achievement.Value.CurrentValue);
            }
            var fields = new JSONObject();
            fields.AddField("Achievements", progress);
            Update(fields);
        }

        /// <summary>
        /// A user changed here (money, settings, save) is written to the server and the local copy.
        /// A user that is not logged in stays dirty: it has no server record to write to.
        /// </summary>
        public void WriteUserIfDirty()
        {
            if (User.IsDirty && User.IsLoggedIn && Update(User.GetSerializedJsonToServer()))
            {
                SaveLocalUserData();
                User.IsDirty = false;
            }
        }

        private bool Update(JSONObject fields)
        {
            if (ParseUserStore.UpdateUser(User.Id, User.SessionToken, fields.ToString()))
            {
                return true;
            }
            Debug.LogWarning("User update failed: " + User.UserName);
            return false;
        }

        private void SaveLocalUserData()
        {
            PlayerPrefs.SetString(LocalUserDataKey, User.GetSerializedJson().ToString());
        }
    }
}
