using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.InApps;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        /// <summary>
        /// Starts the game as the host does and runs past the loader's fade, collecting the errors
        /// and exceptions logged from the first frame on. The island scene's objects that a test
        /// needs are built before its load and kept through it.
        /// </summary>
        internal static GameManager Boot(List<string> errors, string dataPath = null, System.Action buildScene = null)
        {
            OihInAppController.m_StoreController = null;
            var gameManager = TestGame.Start(dataPath, 0);
            buildScene?.Invoke();
            Application.logMessageReceived += (condition, stackTrace, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error)
                {
                    errors.Add(condition + stackTrace);
                }
            };
            TestGame.Run(4);
            return gameManager;
        }

        [Fact]
        public void FirstStartSignsUpLoadsTheReferencesMakesTheServicesAndHidesTheLoader()
        {
            var errors = new List<string>();
            var gameManager = Boot(errors);

            Assert.Empty(errors);
            Assert.True(gameManager.GameServerApi.User.IsLoggedIn);
            Assert.Equal(13, gameManager.ReferencesManager.References.Count);
            var data = gameManager.DataManager;
            Assert.NotNull(data.SettingsManager.CurrentPreset);
            Assert.NotNull(data.SocialManager.AchievementsController);
            Assert.NotNull(data.ModelsData.GameWorldData);
            Assert.Equal(3, gameManager.ShopManager.InAppController.MoneyItems.Count);
            Assert.True(gameManager.ShopManager.InAppController.IsStoreControllerReady());
            Assert.False(gameManager.DisplayManager.LoaderScreen.IsEnabled);
        }
    }
}
