/*
 * Keeps a fixed set of achievements keyed by AchievementType, counts progress locally and pushes
 * it to Google Play Games and to the game server. Init must run before any other member: it builds
 * every Achievement, then, if an encrypted JSON snapshot exists in PlayerPrefs, decrypts it,
 * copies each stored CurrentValue and ServerValue back through FillData, and, for a logged-in
 * user, sends the progress out. Increment and Unlock change one entry and at once rewrite the
 * snapshot, so GetSerializedJson, SaveLocalAchievements and FillData form the round trip that
 * carries progress across restarts.
 */
using GooglePlayGames;
using Assets.Scripts.Controllers;

using System.Collections.Generic;
using Assets.Scripts.Network;
using UnityEngine.SocialPlatforms;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Контроллер достижений
    /// </summary>
    public class AchievementsController : MonoBehaviour
    {
        /// <summary>
        /// Словарь всех достижений
        /// </summary>
        private Dictionary<AchievementType, Achievement> _achievementsDictionary;

        /// <summary>
        /// Строка с сериализованным JSON всех ачивок
        /// </summary>
        public string CurrentAchievementsString { get; set; }


        /// <summary>
        /// Ссылка на игровой менеджер
        /// </summary>
        private GameManager _gameManager;
        /// <summary>
        /// Name of PlayerPrefs save with serialized not uploaded achievements
        /// </summary>
        const string NOT_UPLOADED_ACHIEVEMENTS = "NotUploadedAchievements";


        /// <summary>
        /// Инициализировать
        /// </summary>
        /// <param name="gameManager">Игровой менеджер</param>
        public void Init(GameManager gameManager)
        {
            // The manager must be stored first, because every Achievement built below receives it
            // in its constructor.
            _gameManager = gameManager;
           
            // A fresh dictionary on each Init drops any earlier entries; each type is added
            // exactly once, since Dictionary.Add throws on a duplicate key.
            _achievementsDictionary = new Dictionary<AchievementType, Achievement>();

            _achievementsDictionary.Add(AchievementType.Lumberjack,
                new Achievement("ACHIEVEMENT_ID_LUMBERJACK", "lumberjack", 0, 1000, 0,
                    AchievementType.Lumberjack, _gameManager));
            _achievementsDictionary.Add(AchievementType.Miner,
                new Achievement("ACHIEVEMENT_ID_MINER", "miner", 0, 1000, 0,
                    AchievementType.Miner, _gameManager));
            _achievementsDictionary.Add(AchievementType.BeginnerHunter,
                new Achievement("ACHIEVEMENT_ID_BEGINNER_HUNTER", "beginner_hunter", 0, 3, 0,
                    AchievementType.BeginnerHunter, _gameManager));
            _achievementsDictionary.Add(AchievementType.Hunter,
                new Achievement("ACHIEVEMENT_ID_HUNTER", "hunter", 0, 1, 0,
                    AchievementType.Hunter, _gameManager));
            _achievementsDictionary.Add(AchievementType.ProfessionalHunter,
                new Achievement("ACHIEVEMENT_ID_PROFESSIONAL_HUNTER", "professional_hunter", 0, 10, 0,
                    AchievementType.ProfessionalHunter, _gameManager));
            _achievementsDictionary.Add(AchievementType.Firemage,
                new Achievement("ACHIEVEMENT_ID_FIREMAGE", "firemage", 0, 1, 0,
                    AchievementType.Firemage, _gameManager));
            _achievementsDictionary.Add(AchievementType.Watermage,
                new Achievement("ACHIEVEMENT_ID_WATERMAGE", "watermage", 0, 1, 0,
                    AchievementType.Watermage, _gameManager));
            _achievementsDictionary.Add(AchievementType.Workman,
                new Achievement("ACHIEVEMENT_ID_WORKMAN", "workman", 0, 500, 0,
                    AchievementType.Workman, _gameManager));
            _achievementsDictionary.Add(AchievementType.Bowman,
                new Achievement("ACHIEVEMENT_ID_BOWMAN", "bowman", 0, 100, 0,
                    AchievementType.Bowman, _gameManager));
            _achievementsDictionary.Add(AchievementType.Richman,
                new Achievement("ACHIEVEMENT_ID_RICHMAN", "richman", 0, 100000, 0,
                    AchievementType.Richman, _gameManager));
            _achievementsDictionary.Add(AchievementType.RabbitLover,
                new Achievement("ACHIEVEMENT_ID_RABBIT_LOVER", "rabbit_hunter", 0, 100000, 0,
                    AchievementType.RabbitLover, _gameManager));

            // Without this key there is nothing to restore, so every achievement keeps the values
            // given in its constructor and nothing is sent.
            Debug.Log("PlayerPrefs.HasKey(NOT_UPLOADED_ACHIEVEMENTS) " + PlayerPrefs.HasKey(NOT_UPLOADED_ACHIEVEMENTS));
            // if we have unsent achievements
            if (PlayerPrefs.HasKey(NOT_UPLOADED_ACHIEVEMENTS))
            {
                string encryptedAchievements = PlayerPrefs.GetString(NOT_UPLOADED_ACHIEVEMENTS);

                // Decryption must use the same key string that SaveLocalAchievements encrypts
                // with, or the JSON handed to FillData cannot be read back.
                CurrentAchievementsString = AES.Decrypt(encryptedAchievements, "<ACHIEVEMENTS_ENCRYPTION_KEY>");
                Debug.Log("ACHIEVEMENTS FROM LOCAL" + CurrentAchievementsString);

                // FillData has to run before the sends, so they report the restored values and not
                // the constructor values.
                FillData();

                // we have unsent achievements (to the game and to the server), sent when user is logged in
                if (_gameManager.GameServerApi.User.IsLoggedIn)
                {
                    // The server send comes before the social send; the social send ends by
                    // rewriting the snapshot with the updated ServerValue fields.
                    SendParseAchievements();
                    SendSocialAchievements();
                }
            }
        }

        /// <summary>
        /// Получить данные из Json
        /// </summary>
        public void FillData()
        {
            // The stored JSON is an object whose field names are AchievementType names, as written
            // by GetSerializedJson; every field name must map through StringToAchivementType to a
            // registered type, since the indexer throws KeyNotFoundException for any other key,
            // including one mapped to None.
            Dictionary<string, JSONObject> achievementsFromJson =
                MyJsonHelper.ConvertToDictStringObject(new JSONObject(CurrentAchievementsString));
            foreach (var item in achievementsFromJson)
            {
                // Only CurrentValue and ServerValue are taken from the parsed Achievement; the
                // identifiers and limits of the registered entry stay as built in Init.
                Achievement newAchievement = Achievement.DeserializeJson(item.Value, _gameManager);
                _achievementsDictionary[StringToAchivementType(item.Key)].CurrentValue = newAchievement.CurrentValue;
                _achievementsDictionary[StringToAchivementType(item.Key)].ServerValue = newAchievement.ServerValue;
            }
        }

        /// <summary>
        /// Отправить достижения в социальную сеть
        /// </summary>
        private void SendSocialAchievements()
        {
            Debug.Log("SendSocialAchievements()");
            // If the player is not signed in to the social platform, nothing is sent and
            // ServerValue stays unchanged, so the full difference is still pending on the next
            // call.
            if (Social.localUser.authenticated)
            {
                foreach (KeyValuePair<AchievementType, Achievement> achievement in _achievementsDictionary)
                {
                    // Lumberjack, Miner, BeginnerHunter, Hunter, ProfessionalHunter, Workman and
                    // RabbitLover go through the incremental branch; Firemage, Watermage, Bowman
                    // and Richman fall to the default branch.
                    switch (achievement.Key)
                    {
                        // Incremental achievements
                        case AchievementType.Lumberjack:
                        case AchievementType.Miner:
                        case AchievementType.BeginnerHunter:
                        case AchievementType.Hunter:
                        case AchievementType.ProfessionalHunter:
                        case AchievementType.Workman:
                        case AchievementType.RabbitLover:
                            int sentValue;
                            // if achievement has not been synced after last login
                            if (achievement.Value.ServerValue == 0)
                            {
                                // ServerValue 0 means nothing was sent yet, so the whole progress
                                // goes out; otherwise only the gain is sent, for example
                                // CurrentValue 250 and ServerValue 100 send 150 and leave
                                // ServerValue at 250, and equal values still send an increment of
                                // 0.
                                int progressToSend = achievement.Value.CurrentValue;
                                achievement.Value.ServerValue = progressToSend;
                                sentValue = progressToSend;
                            }
                            else
                            {
                                // sending difference between current progress and sent progress
                                sentValue = achievement.Value.CurrentValue - achievement.Value.ServerValue;
                                achievement.Value.ServerValue = achievement.Value.CurrentValue;
                            }

                            // The callback ignores the result, so ServerValue is already advanced
                            // whether or not the increment reached the platform.
                            PlayGamesPlatform.Instance.IncrementAchievement(achievement.Value.GoolgeID,
                                sentValue,
                                (success) => { });
                            break;
                        // Opened achievements, reported once the player has unlocked them
                        default:
                            // Achievements below their MaxValue are skipped; once CurrentValue
                            // reaches MaxValue they are reported as 100 percent on every call.
                            if (achievement.Value.CurrentValue < achievement.Value.MaxValue)
                            {
                                break;
                            }
                            Social.ReportProgress(achievement.Value.GoolgeID, 100,
                                (success) => { });
                            break;
                    }
                }
                // the sent progress is kept, so the next start sends only what is new
                SaveLocalAchievements();
            }
        }

        /// <summary>
        /// Отправить достижения на сервер Parse
        /// </summary>
        private void SendParseAchievements()
        {
            Debug.Log("SendParseAchievements()");
            // The whole dictionary and the PlayerPrefs key name are handed to the server API in
            // one call.
            _gameManager.GameServerApi.SetAchievementsProgress(_achievementsDictionary, NOT_UPLOADED_ACHIEVEMENTS);
        }

        /// <summary>
        /// Показать UI окно с достижениями
        /// </summary>
        public void ShowUI()
        {
            // Returns quietly when the player is not signed in, so callers need no check of their
            // own.
            if (!Social.localUser.authenticated)
            {
                return;
            }
            // The cast requires Social.Active to be a PlayGamesPlatform; with any other active
            // platform it throws InvalidCastException.
            PlayGamesPlatform playServices = (PlayGamesPlatform)Social.Active;
            playServices.ShowAchievementsUI();
        }

        /// <summary>
        /// Прибавить к показателю данного достижения
        /// </summary>
        /// <param name="achievementType">Тип достижения</param>
        /// <param name="amount">Сколько прибавить</param>
        public void Increment(AchievementType achievementType, int amount = 1)
        {
            // The type must be one registered in Init; None or any other type throws
            // KeyNotFoundException.
            _achievementsDictionary[achievementType].Increment(amount);
            // Saving after each change means a crash or quit loses at most the change in progress.
            SaveLocalAchievements();
        }

        /// <summary>
        /// Открыть достижение
        /// </summary>
        /// <param name="achievementType">Тип достижения</param>
        public void Unlock(AchievementType achievementType)
        {
            // Like Increment, this needs a registered type and persists the snapshot straight
            // away.
            _achievementsDictionary[achievementType].Unlock();
            SaveLocalAchievements();
        }

        /// <summary>
        /// Сбросить все достижения
        /// </summary>
        public void ResetAchievements()
        {
        }

        /// <summary>
        /// Сериализовать в Json
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            JSONObject achievementsList = new JSONObject();

            foreach (KeyValuePair<AchievementType, Achievement> achievement in _achievementsDictionary)
            {
                // Field names are the enum names from ToString, exactly the strings
                // StringToAchivementType matches, which makes the saved JSON readable by FillData.
                achievementsList.AddField(achievement.Key.ToString(), achievement.Value.GetSerializedJson());
            }

            return achievementsList;
        }

        /// <summary>
        /// Сохранить локальные достижения
        /// </summary>
        public void SaveLocalAchievements()
        {
            // CurrentAchievementsString is refreshed here, so it always reflects the last saved
            // state and not unsaved changes.
            CurrentAchievementsString = GetSerializedJson().ToString();

            Debug.Log("SaveLocalAchievements : " + CurrentAchievementsString);

            string serializedAchievements = AES.Encrypt(CurrentAchievementsString, "<ACHIEVEMENTS_ENCRYPTION_KEY>");
            // Each save overwrites the single PlayerPrefs entry that Init reads back on the next
            // start.
            PlayerPrefs.SetString(NOT_UPLOADED_ACHIEVEMENTS, serializedAchievements);
            // PlayerPrefs.Save writes the value to storage now instead of waiting for the
            // application to quit.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Получить тип достижения из строки
        /// </summary>
        /// <param name="input">Тип назввание</param>
        /// <returns></returns>
        public static AchievementType StringToAchivementType(string input)
        {
            // Matching is exact and case-sensitive, so "lumberjack" does not match Lumberjack.
            switch (input)
            {
                case "Lumberjack":
                    return AchievementType.Lumberjack;
                case "Miner":
                    return AchievementType.Miner;
                case "Hunter":
                    return AchievementType.Hunter;
                case "BeginnerHunter":
                    return AchievementType.BeginnerHunter;
                case "ProfessionalHunter":
                    return AchievementType.ProfessionalHunter;
                case "Firemage":
                    return AchievementType.Firemage;
                case "Watermage":
                    return AchievementType.Watermage;
                case "Workman":
                    return AchievementType.Workman;
                case "Bowman":
                    return AchievementType.Bowman;
                case "Richman":
                    return AchievementType.Richman;
                case "RabbitLover":
                    return AchievementType.RabbitLover;
            }

            // Any unmatched string, including an empty one, yields None.
            return AchievementType.None;
        }
    }
}
