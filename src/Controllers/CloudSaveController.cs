/*
 * Keeps one Google Play saved-games controller shared by every instance through a static field. It
 * is created and initialized by the first Initialize call, and later calls only store their
 * GameManager. OnLevelSaved shows a warning dialog built from localization keys.
 */
using Assets.Scripts.Controllers.SaveSystem;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class CloudSaveController : MonoBehaviour
    {
        private GameManager _gameManager;
        private static GooglePlaySavedGamesController _googleCloudSaveSystem;
        
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            if (_googleCloudSaveSystem == null)
            {
                _googleCloudSaveSystem = new GooglePlaySavedGamesController();
                _googleCloudSaveSystem.Initialize(_gameManager);
            }
        }

        public void LoadGame()
        {
        }

        public void Save()
        {
        }

        void OnLevelSaved(bool success)
        {
            var args = new Dictionary<string, object>(){{"text", "ui-cloud_save_successful"},{"title", "ui-warning"}};
            _gameManager.DisplayManager.ShowDialogView("WarningDialog", args);
        }
    }
}
