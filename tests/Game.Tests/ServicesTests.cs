/*
 * Boots the game against the services it uses, namely the game server's user store, in-app
 * billing, Google Play Games achievements and Analytics, and checks what each boot sends and
 * keeps. Tests that share a data path boot two or more times on it, so each later boot sees what
 * the earlier ones stored. Each test keeps one error list for all of its boots, and that list must
 * stay empty. Records are read back from ParseUserStore.StandInUsers and
 * PlayGamesPlatform.StandInProgress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Models;
using GameServer;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Game.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void FirstBootSignsUpAndTheNextLogsTheStoredUserIn()
        {
            var errors = new List<string>();
            var dataPath = TestGame.NewDataPath();
            var first = BootTests.Boot(errors, dataPath).GameServerApi.User;
            Assert.True(first.IsLoggedIn);

            // The same data path makes the second boot log in as the first boot's user, with no
            // new record.
            var second = BootTests.Boot(errors, dataPath).GameServerApi.User;
            Assert.True(second.IsLoggedIn);
            Assert.Equal(first.UserName, second.UserName);
            Assert.Single(ParseUserStore.StandInUsers);
            Assert.Empty(errors);
        }

        [Fact]
        public void SettingsComeFromThePresetThenFromTheServer()
        {
            var errors = new List<string>();
            var dataPath = TestGame.NewDataPath();
            var game = BootTests.Boot(errors, dataPath);
            var settings = game.DataManager.SettingsManager;
            var source = new GameObject().AddComponent<AudioSource>();
            game.SoundManager.PlayWorldObjectSound("none", source);
            // On a fresh data path the volume, language, sensitivity, clip plane and sun shafts
            // all come from the preset.
            Assert.Equal(0.8f, source.volume);
            Assert.Equal("English", settings.GetCurrentLanguage());
            var player = game.LevelManager.Player;
            Assert.Equal(0.7f, player.PlayerMovementController.SensivityMult);
            Assert.Equal(460f, player.PlayerCameraFxController.PlayerCamera.farClipPlane);
            Assert.False(player.PlayerCameraFxController.PlayerCamera.GetComponent<SunShafts>().enabled);

            // SetNextLanguage moves from English to Russian and applies it to Localization at
            // once; SendSettings writes it into the record's Settings string.
            Assert.Equal("Russian", settings.SetNextLanguage());
            Assert.Equal("Russian", Localization.language);
            settings.SendSettings();
            Assert.Contains("Russian", (string)ParseUserStore.StandInUsers[0]["Settings"]);

            // The next boot takes the language from the server, while the volume still matches the
            // preset.
            settings = BootTests.Boot(errors, dataPath).DataManager.SettingsManager;
            Assert.Equal("Russian", settings.GetCurrentLanguage());
            Assert.Equal("Russian", Localization.language);
            Assert.Equal(0.8f, settings.CurrentPreset.SoundVolume);
            Assert.Empty(errors);
        }

        [Fact]
        public void APaidPurchaseIsWrittenToTheUserRecord()
        {
            var errors = new List<string>();
            var game = BootTests.Boot(errors);
            // The purchase is approved in advance, so BuyConsumable completes within the call.
            StandInBilling.ApproveNextPurchase("money_1000");
            game.ShopManager.InAppController.BuyConsumable("money_1000");

            var record = ParseUserStore.StandInUsers[0];
            Assert.Single(record["RealInAppHistory"].AsArray());
            // The record's Money must equal the game's money amount written as a string.
            Assert.Equal(game.GameMoney.GetMoneyAmount().ToString(), (string)record["Money"]);
            Assert.Empty(errors);
        }

        [Fact]
        public void AnAchievementIsKeptLocallySentOnTheNextLoginAndKeptOnAStartThatCannotLogIn()
        {
            var errors = new List<string>();
            var dataPath = TestGame.NewDataPath();
            BootTests.Boot(errors, dataPath).DataManager.SocialManager.AchievementsController.Increment(AchievementType.Lumberjack, 5);
            // The increment of 5 is not left waiting in NotUploadedAchievements on this boot.
            Assert.DoesNotContain("Lumberjack", PlayerPrefs.GetString("NotUploadedAchievements"));

            var achievements = BootTests.Boot(errors, dataPath).DataManager.SocialManager.AchievementsController;
            // The next boot's login carries Lumberjack 5 into the record, and the local copy keeps
            // the same value.
            Assert.Equal(5, (int)ParseUserStore.StandInUsers[0]["Achievements"]["Lumberjack"]);
            Assert.Equal(5f, achievements.GetSerializedJson()["Lumberjack"]["current_value"].n);

            // Without the user file the third boot cannot log in, even after 10 s, yet the local
            // value 5 is kept.
            File.Delete(Path.Combine(dataPath, "GameServerUsers.json"));
            var game = BootTests.Boot(errors, dataPath);
            TestGame.Run(10);
            Assert.False(game.GameServerApi.User.IsLoggedIn);
            Assert.Equal(5f, game.DataManager.SocialManager.AchievementsController.GetSerializedJson()["Lumberjack"]["current_value"].n);
            Assert.Empty(errors);
        }

        [Fact]
        public void ASignedInStartReportsOnlyTheUnlockedAchievementsAndTheProgressNotSentBefore()
        {
            var errors = new List<string>();
            var dataPath = TestGame.NewDataPath();
            var achievements = BootTests.Boot(errors, dataPath).DataManager.SocialManager.AchievementsController;
            achievements.Unlock(AchievementType.Firemage);
            achievements.Increment(AchievementType.Lumberjack, 5);

            // The signed-in boot reports Firemage at 100 and Lumberjack at 5, and nothing for the
            // achievements never touched.
            achievements = BootTests.Boot(errors, dataPath, PlayGamesPlatform.StandInSignIn).DataManager.SocialManager.AchievementsController;
            Assert.Equal(100d, PlayGamesPlatform.StandInProgress["ACHIEVEMENT_ID_FIREMAGE"]);
            Assert.DoesNotContain("ACHIEVEMENT_ID_WATERMAGE", PlayGamesPlatform.StandInProgress.Keys);
            Assert.DoesNotContain("ACHIEVEMENT_ID_BOWMAN", PlayGamesPlatform.StandInProgress.Keys);
            Assert.DoesNotContain("ACHIEVEMENT_ID_RICHMAN", PlayGamesPlatform.StandInProgress.Keys);
            Assert.Equal(5d, PlayGamesPlatform.StandInProgress["ACHIEVEMENT_ID_LUMBERJACK"]);
            achievements.Increment(AchievementType.Lumberjack, 2);

            BootTests.Boot(errors, dataPath, PlayGamesPlatform.StandInSignIn);
            // Only progress not sent before is reported: 5 was sent, 2 more were added, so this
            // boot sends 2, and the next boot, with nothing new, sends 0.
            Assert.Equal(2d, PlayGamesPlatform.StandInProgress["ACHIEVEMENT_ID_LUMBERJACK"]);
            BootTests.Boot(errors, dataPath, PlayGamesPlatform.StandInSignIn);
            Assert.Equal(0d, PlayGamesPlatform.StandInProgress["ACHIEVEMENT_ID_LUMBERJACK"]);
            Assert.Empty(errors);
        }

        [Fact]
        public void EventsAreRecordedAndErrorsCollected()
        {
            var game = TestGame.Start();
            // 60 s of running is enough for both session events to be recorded.
            TestGame.Run(60f);
            Assert.Contains(Analytics.StandInEvents, e => e.Key == "SessionStart");
            Assert.Contains(Analytics.StandInEvents, e => e.Key == "SessionTime");

            // Cleared first; a warning is not collected, while an error and an exception are, the
            // exception as its type name, a colon and its message.
            game.DataManager.GameErrors.Clear();
            Debug.LogWarning("warning");
            Debug.LogError("error");
            Debug.LogException(new InvalidOperationException("exception"));
            Assert.Equal(new[] { "error", "InvalidOperationException: exception" },
                game.DataManager.GameErrors.Select(e => e.Condition));
        }
    }
}
