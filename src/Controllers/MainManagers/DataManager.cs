/*
 * Builds the game's data-side services once, in Initialize, and hands each the same GameManager in
 * a fixed order. Plain objects are constructed directly, while Unity components are added to a new
 * "DataScripts" child object. SocialManager is not created but looked up among the GameManager's
 * children. Unity errors and exceptions logged after setup are collected into GameErrors.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.GameAnalytics;
using Assets.Scripts.Controllers.GiveawaySystem;
using Assets.Scripts.Models;
using Assets.Scripts.Models.GameSettings;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class DataManager : MonoBehaviour
    {
        public GameResourcesManager ResourcesManager { get; private set; }
        public SettingsManager SettingsManager { get; private set; }
        public IAnalyticsAdapter Analytics;
        public GiveawayManager GiveawayManager { get; set; }
        public GameTestingDataManager GameTestingDataManager { get; private set; }
        public PlayerCommonParameters CommonParameters { get; private set; }
        public ModelsData ModelsData { get; set; }
        public SaveLoadManager SaveLoadManager;
        public SocialManager SocialManager;
        public List<GameErrorData> GameErrors;

        public static int RandomInt;

        private GameManager _gameManager;
        private GameObject _dataScriptsGo;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            // Components added to this child are destroyed along with this object, since it is
            // parented under it.
            _dataScriptsGo = new GameObject("DataScripts");
            _dataScriptsGo.transform.parent = transform;

            // Integer Random.Range excludes the upper bound, so RandomInt falls in 4..101. It is
            // rolled once, so a LockedInt written earlier still reads back.
            if (RandomInt == 0)
            {
                RandomInt = Random.Range(4, 102);
            }

            SettingsManager = new SettingsManager();
            SettingsManager.Initialize(_gameManager);

            // Analytics is assigned even when preparation fails; only the session start and the
            // time controller depend on the result.
            if (InitializeAnalytics())
            {
                Analytics.StartSession();
                var timeAnalytics = _dataScriptsGo.AddComponent<TimeAnalyticsController>();
                timeAnalytics.Initialize(Analytics);
            }

            CommonParameters = new PlayerCommonParameters();
            CommonParameters.Initialize(_gameManager);

            SaveLoadManager = _dataScriptsGo.AddComponent<SaveLoadManager>();
            SaveLoadManager.Init(_gameManager);

            // GetComponentInChildren returns null when no SocialManager exists under the
            // GameManager, and the Init call then throws.
            SocialManager = _gameManager.gameObject.GetComponentInChildren<SocialManager>();
            SocialManager.Init(_gameManager);

            ResourcesManager = _dataScriptsGo.AddComponent<GameResourcesManager>();
            ResourcesManager.Init(_gameManager);

            GameTestingDataManager = new GameTestingDataManager();
            GameTestingDataManager.Initialize(_gameManager);

            // The list is created before the handler is attached, so the handler never meets a
            // null list; messages logged earlier in this method are not captured.
            GameErrors = new List<GameErrorData>();
            Application.logMessageReceived += ApplicationOnLogMessageReceived;

            ModelsData = new ModelsData();
            ModelsData.Initialize(_gameManager);

            GiveawayManager = new GiveawayManager();
            GiveawayManager.Initialize(_gameManager);
        }

        /// <summary>
        /// Keeps only errors and exceptions, in arrival order; plain logs, warnings and asserts are
        /// dropped, and the list is not trimmed here.
        /// </summary>
        private void ApplicationOnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception)
            {
                var data = new GameErrorData(type, condition, stackTrace);
                GameErrors.Add(data);
            }
        }

        /// <summary>
        /// Adds the Unity analytics adapter to the DataScripts object and returns whatever its
        /// PrepareAnalyticsSystem reports.
        /// </summary>
        private bool InitializeAnalytics()
        {
            Analytics = _dataScriptsGo.AddComponent<UnityAnalyticsAdapter>();
            return Analytics.PrepareAnalyticsSystem();
        }
    }
}
