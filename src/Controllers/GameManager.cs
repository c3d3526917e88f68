/*
 * Boots the game from the first scene and keeps every core manager on one persistent object. Start
 * makes the server API, references, display and sound, shows the loader screen and asks
 * ReferencesLoader to load. Its callback, OnReferencesLoaded, builds the managers that read those
 * references, starts the main menu scene load and starts the saved game. While the game runs,
 * Update flushes a dirty user record every frame. Pausing the app also saves a running island
 * before the flush.
 */
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.MainManagers.DisplayManagers;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Controllers.MainManagers.InApps;
using Assets.Scripts.Controllers.MainManagers.QuestSystem;
using Assets.Scripts.Models;
using Assets.Scripts.Models.StaticData;
using Assets.Scripts.Network;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// The first scene's object: holds the managers and services and boots the game. The user is
    /// logged in and the references loaded behind the loader screen; the services are made once
    /// the references are in, then the main menu scene loads and the loader fades.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public ParseRestGameServerApi GameServerApi { get; set; }
        public ReferencesManager ReferencesManager { get; set; }
        public DisplayManager DisplayManager { get; set; }
        public SoundManager SoundManager { get; set; }
        public DataManager DataManager { get; set; }
        public LevelManager LevelManager { get; set; }
        public QuestManager QuestManager { get; set; }
        public ShopManager ShopManager { get; set; }
        public GameMoney GameMoney { get; set; }
        public GameState GameState { get; private set; }

        private void Start()
        {
            // The main menu scene is loaded later, and this keeps the manager and its child
            // managers alive through scene changes. Without it, every reference held here would be
            // destroyed by that load.
            DontDestroyOnLoad(gameObject);
            // It is parented under this object, so it outlives scene loads with it.
            new GameObject("SocialManager").AddComponent<SocialManager>().transform.parent = transform;
            GameServerApi = new ParseRestGameServerApi();
            ReferencesManager = new ReferencesManager();
            ReferencesManager.Initialize(this);

            DisplayManager = AddChild<DisplayManager>("Prefabs/Core/DisplayManager");
            DisplayManager.Initialize(this);
            // The loader is shown before loading starts so that it covers the whole wait for the
            // references.
            DisplayManager.LoaderScreen.Initialize();
            DisplayManager.LoaderScreen.Show();
            SoundManager = AddChild<SoundManager>("Prefabs/Core/SoundManager");

            var referencesLoader = gameObject.AddComponent<ReferencesLoader>();
            referencesLoader.Initialize(this);
            // The callback is assigned before LoadReferences is called, so a load that completes
            // inside that call still reaches OnReferencesLoaded.
            referencesLoader.OnReferencesLoaded = OnReferencesLoaded;
            referencesLoader.LoadReferences();
        }

        private void OnReferencesLoaded()
        {
            // DataManager comes first because GameMoney, the settings, the daily bonus check and
            // the save start below all go through it.
            DataManager = gameObject.AddComponent<DataManager>();
            DataManager.Initialize(this);
            GameMoney = new GameMoney(this);
            ShopManager = gameObject.AddComponent<ShopManager>();
            ShopManager.Init(this);
            DataManager.SettingsManager.ApplyMainSettings();
            LevelManager = gameObject.AddComponent<LevelManager>();
            LevelManager.Initialize(this);
            QuestManager = gameObject.AddComponent<QuestManager>();
            QuestManager.Initialize(this);
            gameObject.AddComponent<CloudSaveController>().Initialize(this);

            // The scene loads asynchronously, and the loader screen is given the operation so it
            // can follow its progress.
            DisplayManager.LoaderScreen.SetLoadLevelAsyncOperation(SceneManager.LoadSceneAsync(GameSceneNames.MAIN_MENU_SCENE_NAME));
            GameState = GameState.MainMenu;
            // The daily bonus dialog is requested while the loader is still covering the scene
            // change.
            if (DataManager.GiveawayManager.DailyBonusAvailable)
            {
                DisplayManager.ShowDialogView("DailyBonusDialog");
            }
            // The saved game is started only after every manager it may use exists.
            DataManager.SaveLoadManager.StartGame();
        }

        private void Update()
        {
            // This runs every frame but writes only when the user record has changed.
            GameServerApi.WriteUserIfDirty();
        }

        private void OnApplicationPause(bool paused)
        {
            // Only the pause itself is handled; resuming does nothing.
            if (paused)
            {
                OnApplicationQuit();
            }
        }

        /// <summary>
        /// A mobile game is left by pausing it: a running island is saved to the user record,
        /// which is written at once.
        /// </summary>
        private void OnApplicationQuit()
        {
            // LevelManager is null until the references have loaded, and Player is null when no
            // island is running. So the main menu or an early pause skips the game save.
            if (LevelManager != null && LevelManager.Player != null)
            {
                DataManager.SaveLoadManager.SaveGame(true);
            }
            // The flush runs even when nothing was saved, so changes made in the menu are still
            // written.
            GameServerApi.WriteUserIfDirty();
        }

        /// <summary>
        /// Instantiates a Resources prefab under this object so that it persists too, and returns
        /// the T component on the copy's root. That result is null when the prefab root lacks T.
        /// </summary>
        private T AddChild<T>(string prefabPath) where T : Component
        {
            var go = Instantiate(Resources.Load<GameObject>(prefabPath));
            go.transform.parent = transform;
            return go.GetComponent<T>();
        }
    }
}
