/*
 * Account record for one user. A record is either made fresh from a name, password and banned
 * value with placeholder fields, or parsed from a JSON string. Money is held in memory only in
 * encrypted form. It is encrypted with MONEY_SAVE_KEY on construction and decrypted when
 * serialized, so the JSON carries a plain number string. Loading from JSON also adds any money
 * left in older local PlayerPrefs keys through GetOldCaps. GetSerializedJson writes the full
 * record, while GetSerializedJsonToServer leaves out objectId, username, password and Bonus.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Network.Models.ACL;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Network.Models
{
    public class ParseUser
    {
        public ParseUser(string userName, string pass, int banned)
        {
            Id = "none";
            UserName = userName;
            Password = pass;
            IsLoggedIn = false;
            Settings = null;
            SaveData = string.Empty;
            UserAcl = null;
            SessionToken = "none";
            // Money starts as an encrypted "0", so every later decrypt finds a valid value.
            Money = AES.Encrypt("0", GameConstantData.MONEY_SAVE_KEY);
            RealInAppHistory = new List<string>();
            LocalInAppHistory = new List<string>();
            Banned = banned;
            Bonus = 0;
            IsDirty = true;
            RealInAppAnalytics = new List<string>();
            // Only this constructor sets LastTransactionId to -1 and SessionToken to "none". The
            // JSON constructor leaves them at 0 and null.
            LastTransactionId = -1;
            BoughtItemsAfterInApp = 0;
        }

        public ParseUser(string input)
        {
            var json = new JSONObject(input, -2, false, false);
            Id = MyJsonHelper.GetStringField(json, "objectId", string.Empty);
            // Builds the user's ACL from the "ACL" dictionary field, one policy per key.
            UserAcl =
                new ACL.ACL(MyJsonHelper.GetDictStringObject(json, "ACL"));

            UserName = MyJsonHelper.GetStringField(json, "username", string.Empty);
            Password = MyJsonHelper.GetStringField(json, "password", string.Empty);

            var settings = MyJsonHelper.GetStringField(json, "Settings", string.Empty);
            // The serializers write Settings as a string passed through EscapeStringValue. Here
            // every backslash is removed before the text is parsed back into a JSONObject.
            settings = settings.Replace(@"\", string.Empty);
            Settings = new JSONObject(settings, -2, false, false);
            SaveData = MyJsonHelper.GetStringField(json, "SaveData", string.Empty);
            var cacheMoney = MyJsonHelper.GetStringField(json, "Money", string.Empty);
            // Any older locally stored amount is added to the server value. For example, Money
            // "100" with PlayerCaps 25 becomes "125".
            var plusMoney = GetOldCaps();
            if (plusMoney != 0)
            {
                // Money must hold an integer string whenever there is an amount to add, because
                // Convert.ToInt32 parses it.
                cacheMoney = (Convert.ToInt32(cacheMoney) + plusMoney).ToString();
            }
            Money = AES.Encrypt(cacheMoney, GameConstantData.MONEY_SAVE_KEY);
            RealInAppHistory = MyJsonHelper.GetListStringField(json, "RealInAppHistory");
            LocalInAppHistory = MyJsonHelper.GetListStringField(json, "LocalInAppHistory");
            RealInAppAnalytics = MyJsonHelper.GetListStringField(json, "RealInAppAnalytics");
            Banned = MyJsonHelper.GetIntField(json, "Banned", 0);
            BoughtItemsAfterInApp = MyJsonHelper.GetIntField(json, "BoughtItemsAfterInApp", 0);
            Bonus = MyJsonHelper.GetIntField(json, "Bonus", 0);

            // A freshly loaded user is not logged in and is marked dirty.
            IsLoggedIn = false;
            IsDirty = true;
        }

        public bool IsDirty { get; set; }


        public string Id { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool IsLoggedIn { get; set; }

        public JSONObject Settings { get; set; }

        public string SaveData { get; set; }

        public ACL.ACL UserAcl { get; set; }

        public string SessionToken { get; set; }

        public string Money { get; set; }

        public List<string> RealInAppHistory { get; set; }

        public List<string> LocalInAppHistory { get; set; }

        public int Banned { get; set; }

        public int Bonus { get; set; }

        public int LastTransactionId { get; set; }

        public int BoughtItemsAfterInApp { get; set; }

        public List<string> RealInAppAnalytics { get; set; }

        /// <summary>
        /// Returns money from older PlayerPrefs keys, checking FinInfo first. If FinInfo exists, it
        /// is decrypted, parsed and square-rooted, then deleted and returned, and PlayerCaps is
        /// left untouched for a later call. Otherwise PlayerCaps is read and deleted, and if
        /// neither key exists the result is 0. Deleting each key means its value is counted only
        /// once.
        /// </summary>
        private int GetOldCaps()
        {
            if (PlayerPrefs.HasKey("FinInfo"))
            {
                int finInfoRes = 0;
                var resStr = PlayerPrefs.GetString("FinInfo");
                var decryptedString = AES.Decrypt(resStr, GameConstantData.FIN_INFO_SAVE_KEY);
                int res = Convert.ToInt32(decryptedString);
                // The square root is truncated to int: 400 gives 20, and 50 gives 7.
                finInfoRes = (int)Math.Sqrt(res);
                PlayerPrefs.DeleteKey("FinInfo");
                return finInfoRes;
            }

            var res2 = 0;
            if (PlayerPrefs.HasKey("PlayerCaps"))
            {
                res2 = PlayerPrefs.GetInt("PlayerCaps");
                PlayerPrefs.DeleteKey("PlayerCaps");
            }
            return res2;
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("objectId", Id);
            json.AddField("username", UserName);
            json.AddField("password", Password);
            // A null Settings is written as an empty string, and a null ACL as an empty object.
            json.AddField("Settings", Settings != null ? ParseRestGameServerApi.EscapeStringValue(Settings.ToString()) : string.Empty);
            json.AddField("SaveData", SaveData);
            json.AddField("ACL", UserAcl != null ? UserAcl.Serialize() : new JSONObject());
            // Money is written decrypted, and the JSON constructor encrypts it again on load.
            json.AddField("Money", AES.Decrypt(Money, GameConstantData.MONEY_SAVE_KEY));
            MyJsonHelper.AddListString(json, RealInAppHistory, "RealInAppHistory");
            MyJsonHelper.AddListString(json, LocalInAppHistory, "LocalInAppHistory");
            MyJsonHelper.AddListString(json, RealInAppAnalytics, "RealInAppAnalytics");
            json.AddField("Banned", Banned);
            json.AddField("BoughtItemsAfterInApp", BoughtItemsAfterInApp);
            json.AddField("Bonus", Bonus);
            return json;
        }

        /// <summary>
        /// Same fields as GetSerializedJson except objectId, username, password and Bonus. None of
        /// SessionToken, IsLoggedIn, LastTransactionId or IsDirty is written in either method.
        /// </summary>
        public JSONObject GetSerializedJsonToServer()
        {
            var json = new JSONObject();
            json.AddField("Settings", Settings != null ? ParseRestGameServerApi.EscapeStringValue(Settings.ToString()) : string.Empty);
            json.AddField("SaveData", SaveData);
            json.AddField("ACL", UserAcl != null ? UserAcl.Serialize() : new JSONObject());
            json.AddField("Money", AES.Decrypt(Money, GameConstantData.MONEY_SAVE_KEY));
            MyJsonHelper.AddListString(json, RealInAppHistory, "RealInAppHistory");
            MyJsonHelper.AddListString(json, LocalInAppHistory, "LocalInAppHistory");
            MyJsonHelper.AddListString(json, RealInAppAnalytics, "RealInAppAnalytics");
            json.AddField("Banned", Banned);
            json.AddField("BoughtItemsAfterInApp", BoughtItemsAfterInApp);
            return json;
        }
    }
}
