using System.Collections;
using System.IO;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.Models.StaticData;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Saves and loads the game and moves the player between scenes.
    /// </summary>
    public class SaveLoadManager : MonoBehaviour
    {
        /// <summary>
        /// The loaded save; null when there is none.
        /// </summary>
        public SaveModel GameWorldSaveModel { get; private set; }

        private GameManager _gameManager;
        private LoadManagerState _loadManagerState;

        private string SavePath
        {
            get { return Path.Combine(Application.persistentDataPath, "save.json"); }
        }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Continues from the save when there is one, else starts a new game on the main island.
        /// </summary>
        public void StartGame()
        {
            if (File.Exists(SavePath))
            {
                GameWorldSaveModel = new SaveModel(new JSONObject(File.ReadAllText(SavePath)));
                _loadManagerState = LoadManagerState.LoadingGame;
                _gameManager.LevelManager.SelectedScene = GameWorldSaveModel.SceneName;
            }
            else
            {
                _loadManagerState = LoadManagerState.CreatingNewGame;
                _gameManager.LevelManager.SelectedScene = GameSceneNames.MAIN_ISLAND_SCENE_NAME;
            }
            StartCoroutine(LoadLevel(_gameManager.LevelManager.SelectedScene));
        }

        /// <summary>
        /// The scene is stored under the name of the loaded scene, since SelectedScene may already
        /// name the island being travelled to.
        /// </summary>
        public void SaveGame(bool saveToServer)
        {
            var levelManager = _gameManager.LevelManager;
            var sceneName = SceneManager.GetActiveScene().name;
            var saveModel = new SaveModel();
            saveModel.SceneName = sceneName;
            saveModel.PlayerSaveModel = levelManager.Player.DataSerializationController.GetModel();
            saveModel.AllScenesSaveModel = GameWorldSaveModel != null ? GameWorldSaveModel.AllScenesSaveModel : new AllScenesSaveModel();
            saveModel.AllScenesSaveModel.ScenesData[sceneName] = levelManager.GetModel();
            GameWorldSaveModel = saveModel;

            var json = saveModel.GetSerializedJson().ToString();
            File.WriteAllText(SavePath, json);
            if (saveToServer)
            {
                _gameManager.GameServerApi.User.SaveData = json;
                _gameManager.GameServerApi.User.IsDirty = true;
            }
        }

        public void TravelToScene(string sceneName)
        {
            SaveGame(false);
            _loadManagerState = LoadManagerState.Travel;
            _gameManager.LevelManager.SelectedScene = sceneName;
            StartCoroutine(LoadLevel(sceneName));
        }

        /// <summary>
        /// Waits a frame first, so a scene load already under way (the main menu) ends before. On a
        /// travel the old island's managers and quest are cleared only once its scene is gone, so
        /// its player never runs without them.
        /// </summary>
        private IEnumerator LoadLevel(string sceneName)
        {
            yield return null;
            var loaderScreen = _gameManager.DisplayManager.LoaderScreen;
            loaderScreen.Show();
            var operation = SceneManager.LoadSceneAsync(sceneName);
            loaderScreen.SetLoadLevelAsyncOperation(operation);
            yield return operation;
            if (_loadManagerState == LoadManagerState.Travel)
            {
                _gameManager.LevelManager.ClearAllSubmanagers();
                _gameManager.QuestManager.Clear();
            }
            InitLevel();
        }

        /// <summary>
        /// The sky and the HUD, which the island scene holds, are made first. The tutorial quest is
        /// built before the player's save is applied, since that sets the quest's model. The crates
        /// are filled once that save has given the days survived.
        /// </summary>
        private void InitLevel()
        {
            var levelManager = _gameManager.LevelManager;
            var questManager = _gameManager.QuestManager;
            GameResourcesManager.InstantiateFromReference("Sky");
            GameResourcesManager.InstantiateFromReference("GameScreen");
            levelManager.InitLevelAfterLevelSceneLoaded();
            levelManager.Player.LinkPlayerUi();
            questManager.CreateTutorialQuest();
            if (_loadManagerState == LoadManagerState.CreatingNewGame)
            {
                levelManager.SetNewGameSettings();
                levelManager.EnviromentManager.Init(_gameManager);
                levelManager.TransportManager.RefreshCarsData(true);
            }
            else
            {
                var playerSaveModel = GameWorldSaveModel.PlayerSaveModel;
                // A traveller arrives at the island's respawn point, not at the place left on the
                // other island.
                if (_loadManagerState == LoadManagerState.Travel)
                {
                    playerSaveModel.Position = levelManager.Player.CachedTransform.localPosition;
                }
                levelManager.Player.DataSerializationController.RestoreDataFromSaveModel(playerSaveModel);
                levelManager.EnviromentManager.Init(_gameManager);
                levelManager.RestoreFromModel(GameWorldSaveModel);
                levelManager.TransportManager.RefreshCarsData();
            }
            _gameManager.DataManager.SettingsManager.ApplyInGameSettings();
            questManager.StartTutorialQuest();
            SaveGame(true);
        }
    }
}
