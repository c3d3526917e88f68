/*
 * Builds and owns the per-level manager components. Initialize only creates the in-game event
 * manager. After a level scene loads, InitLevelAfterLevelSceneLoaded spawns the player at the
 * scene's respawn point, creates the level managers on a ScriptsCarrier child object, and
 * initializes any optional controllers found in the scene. A new game is then set up with
 * SetNewGameSettings, or a saved one with RestoreFromModel, and GetModel collects the scene's
 * state for saving. ClearAllSubmanagers destroys the carrier and with it every manager added to
 * it.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Airplanes;
using Assets.Scripts.Controllers.World.BaseBuildings;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Controllers.World.ResourceMining.MiningTrees;
using Assets.Scripts.Controllers.World.SpacePartitioning;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Controllers.WeaponControllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class LevelManager : MonoBehaviour
    {
        public PlayerViewController Player;
        public bool EnableDebug;
        public ConstructionManager ConstructionManager { get; private set; }
        public BaseBuildingsManager BaseBuildingsManager{ get; private set; }
        public GroundPlacedItemsManager GroundPlacedItemsManager { get; private set; }
        public TransportManager TransportManager { get; private set; }
        public AnimalsSpawnZonesAggregator AnimalsSpawnZonesAggregator { get; private set; }
        public ResourceSpawnZonesAgregator ResourceSpawnZonesAgregator { get; private set; }
        public WorldObjectsCreator WorldObjectsCreator { get; private set; }
        public TerrainTreeResourceSpawnManager TerrainTreeResourceSpawnManager { get; private set; }
        public PassingAirplaneManager AirplaneManager{ get; private set; }
        public FarmingManager FarmingManager { get; private set; }
        public ElectricityManager ElectricityManager { get; private set; }
        public WorldController WorldController { get; private set; }
        public FishSpawnController FishSpawnController { get; private set; }
        public ArrowPoolController ArrowsPool { get; private set; }
        public LaserBulletPoolController LaserBulletPoolController { get; private set; }
        public GameSpaceManager GameSpaceManager { get; private set; }
        public SpawnPoolController SpawnPoolController { get; private set; }
        /// <summary>
        /// Created in Initialize directly under this object, not under the carrier, so it survives
        /// ClearAllSubmanagers.
        /// </summary>
        public Assets.Scripts.Controllers.MainManagers.InGameEventManager.InGameEventManager InGameEventManager { get; private set; }
        public ActivatedObjectsManager ActivatedObjectsManager { get; private set; }
        public WayPointController WayPointController { get; private set; }
        public WorldGateController WorldGateController { get; private set; }
        public EnviromentManager EnviromentManager { get; private set; }
        public TargetManager TargetManager { get; private set; }
        /// <summary>
        /// Key into the saved per-scene data in RestoreFromModel and the scene name written by
        /// GetModel; it must be set before either runs.
        /// </summary>
        public string SelectedScene { get; set; }

        private GameManager _gameManager;
        /// <summary>
        /// Parent of every manager created per level, so destroying it removes them all in one
        /// step.
        /// </summary>
        private GameObject _scriptsCarrierGo;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            CreateIngameEventManager();
        }

        private void CreateIngameEventManager()
        {
            var go = new GameObject("IngameEventManager");
            go.transform.parent = transform;
            go.transform.position = Vector3.zero;
            InGameEventManager = go.AddComponent<Assets.Scripts.Controllers.MainManagers.InGameEventManager.InGameEventManager>();
        }

        /// <summary>
        /// GameSpaceManager is the only manager ticked from here. It is null before a level loads;
        /// after ClearAllSubmanagers its destroyed component compares equal to null under Unity's
        /// equality, so the tick stops.
        /// </summary>
        private void Update()
        {
            if (GameSpaceManager != null)
            {
                GameSpaceManager.ManualUpdate(Time.deltaTime);
            }
        }


        /// <summary>
        /// The carrier must exist before any AddComponent below. Each manager is added and
        /// initialized immediately, in this order, so a manager's Init runs before the managers
        /// listed after it have been created.
        /// </summary>
        private void LoadCurrentIslandObjects()
        {
            CreateCarrierGo();

            WorldController = _scriptsCarrierGo.AddComponent<WorldController>();
            WorldController.Init(_gameManager);

            FarmingManager = _scriptsCarrierGo.AddComponent<FarmingManager>();
            FarmingManager.Init(_gameManager);

            ElectricityManager = _scriptsCarrierGo.AddComponent<ElectricityManager>();
            ElectricityManager.Init(_gameManager);

            ConstructionManager = _scriptsCarrierGo.AddComponent<ConstructionManager>();
            ConstructionManager.Init(_gameManager);

            BaseBuildingsManager = _scriptsCarrierGo.AddComponent<BaseBuildingsManager>();
            BaseBuildingsManager.Initialize(_gameManager);

            WorldObjectsCreator = _scriptsCarrierGo.AddComponent<WorldObjectsCreator>();
            WorldObjectsCreator.Init(_gameManager);

            ArrowsPool = _scriptsCarrierGo.AddComponent<ArrowPoolController>();
            ArrowsPool.Initialize(_gameManager);

            LaserBulletPoolController = _scriptsCarrierGo.AddComponent<LaserBulletPoolController>();
            LaserBulletPoolController.Initialize(_gameManager);

            SpawnPoolController = _scriptsCarrierGo.AddComponent<SpawnPoolController>();
            SpawnPoolController.Initialize(_gameManager);

            TerrainTreeResourceSpawnManager = _scriptsCarrierGo.AddComponent<TerrainTreeResourceSpawnManager>();
            TerrainTreeResourceSpawnManager.Init(_gameManager);

            ActivatedObjectsManager = _scriptsCarrierGo.AddComponent<ActivatedObjectsManager>();
            ActivatedObjectsManager.Init(_gameManager);
            
            WayPointController = _scriptsCarrierGo.AddComponent<WayPointController>();
            WayPointController.Init(_gameManager);
            
            TargetManager = _scriptsCarrierGo.AddComponent<TargetManager>();
            TargetManager.Init(_gameManager);

            // EnviromentManager is added without an Init call.
            EnviromentManager = _scriptsCarrierGo.AddComponent<EnviromentManager>();

            InitializeGroundItemsController();
            InitializeTransportManager();



            // The following controllers are looked up in the loaded scene rather than created;
            // each is optional and is initialized only when the scene contains one.
            WorldGateController = FindObjectOfType<WorldGateController>();
            if (WorldGateController != null)
            {
                WorldGateController.Init(_gameManager);
            }

            ResourceSpawnZonesAgregator = FindObjectOfType<ResourceSpawnZonesAgregator>();
            if (ResourceSpawnZonesAgregator != null)
            {
                ResourceSpawnZonesAgregator.Init(_gameManager);
            }

            AnimalsSpawnZonesAggregator = FindObjectOfType<AnimalsSpawnZonesAggregator>();
            if (AnimalsSpawnZonesAggregator != null)
            {
                AnimalsSpawnZonesAggregator.Init(_gameManager);
            }

            AirplaneManager = FindObjectOfType<PassingAirplaneManager>();
            if (AirplaneManager != null)
            {
                AirplaneManager.Init(_gameManager);
            }

            // Grass detail density follows the current settings preset when the scene has an
            // active terrain.
            if (Terrain.activeTerrain != null)
            {
                Terrain.activeTerrain.detailObjectDensity = _gameManager.DataManager.SettingsManager.CurrentPreset.GrassAmount;
            }

            FishSpawnController = FindObjectOfType<FishSpawnController>();
            if (FishSpawnController != null)
            {
                FishSpawnController.Initialize(_gameManager);
            }
            
            // The spatial manager is created last, after all other managers exist.
            InitializeGameSpaceManager();
        }


        /// <summary>
        /// Parented to the carrier so it is destroyed along with it.
        /// </summary>
        private void InitializeGameSpaceManager()
        {
            var go = new GameObject();
            go.name = "GameSpaceManager";
            go.transform.position = Vector3.zero;
            go.transform.rotation = Quaternion.identity;
            GameSpaceManager = go.AddComponent<GameSpaceManager>();
            go.transform.parent = _scriptsCarrierGo.transform;
            GameSpaceManager.Initialize(_gameManager);
        }

        private void InitializeTransportManager()
        {
            var go = new GameObject();
            go.name = "TransportManager";
            go.transform.position = Vector3.zero;
            go.transform.rotation = Quaternion.identity;
            TransportManager = go.AddComponent<TransportManager>();
            TransportManager.Init(_gameManager);
            go.transform.parent = _scriptsCarrierGo.transform;
        }

        private void InitializeGroundItemsController()
        {
            var go = new GameObject();
            go.name = "GroundPlacedItemsManager";
            go.transform.position = Vector3.zero;
            go.transform.rotation = Quaternion.identity;
            GroundPlacedItemsManager = go.AddComponent<GroundPlacedItemsManager>();
            go.transform.parent = _scriptsCarrierGo.transform;
            GroundPlacedItemsManager.Initialize(_gameManager);
        }

        /// <summary>
        /// Child of this object, placed at its local origin with no rotation.
        /// </summary>
        private void CreateCarrierGo()
        {
            _scriptsCarrierGo = new GameObject();
            _scriptsCarrierGo.name = "ScriptsCarrier";
            _scriptsCarrierGo.transform.parent = gameObject.transform;
            _scriptsCarrierGo.transform.localPosition = Vector3.zero;
            _scriptsCarrierGo.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// The scene must contain an object named RespawnPosition, since its position is read
        /// without a null check. The player is created and initialized before the level managers,
        /// and InitPlayerTarget runs only after LoadCurrentIslandObjects has created them.
        /// </summary>
        public void InitLevelAfterLevelSceneLoaded()
        {
            _gameManager.DataManager.Analytics.LogScreen("GameStart");
            var respawnPoint = GameObject.Find("RespawnPosition");
            var playerGo = GameResourcesManager.InstantiateFromReference("Player");
            playerGo.transform.position = respawnPoint.transform.position;
            playerGo.transform.localRotation = Quaternion.identity;
            Player = playerGo.GetComponent<PlayerViewController>();
            Player.Init(_gameManager);
            _gameManager.DataManager.SocialManager.RatingsController.DeserializeRatingsToModel();
            LoadCurrentIslandObjects();
            Player.InitPlayerTarget();
            var waterVolumes = FindObjectsOfType<WaterVolumeController>();
            foreach (var volume in waterVolumes)
            {
                // Every water volume in the scene gets the preset's water quality.
                volume.SetWaterQuality(_gameManager.DataManager.SettingsManager.CurrentPreset.WaterQuality);
                
            }
            // Runs last and resets the event list to empty, so events from a previous level are
            // dropped.
            InGameEventManager.Init(_gameManager);
        }

        /// <summary>
        /// Only the listed properties are cleared; the others keep references to destroyed
        /// components. Scene-found controllers such as WorldGateController, and the player, are not
        /// on the carrier and are not destroyed here.
        /// </summary>
        public void ClearAllSubmanagers()
        {
            Destroy(_scriptsCarrierGo);
            FarmingManager = null;
            ElectricityManager = null;
            ConstructionManager = null;
            WorldObjectsCreator = null;
            TerrainTreeResourceSpawnManager = null;
            GroundPlacedItemsManager = null;
            TransportManager = null;
            WorldController = null;
            FishSpawnController = null;
        }

        /// <summary>
        /// Needs a loaded level, because the transport, farming, ground item, construction and
        /// environment managers are used without null checks.
        /// </summary>
        public SceneSaveModel GetModel()
        {
            var sceneModel = new SceneSaveModel();
            sceneModel.SceneName = SelectedScene;
            sceneModel.Cars = TransportManager.GetItemsToSerialize();
            sceneModel.GardenBeds = FarmingManager.GetItemsToSerialize();
            sceneModel.GroundItems = GroundPlacedItemsManager.GetItemsToSerialize();
            sceneModel.ConstructionObjects = ConstructionManager.GetSerializedConstructionObjects();
            sceneModel.EnviromentObjects = EnviromentManager.GetModels();
            return sceneModel;
        }

        /// <summary>
        /// Resets the game clock to the configured start cycle time and day, then refreshes the day
        /// data. It triggers airplane type 0 when the scene has an airplane manager, then applies
        /// new-game settings to the player.
        /// </summary>
        public void SetNewGameSettings()
        {
            WorldController.GameTimeController.SetCurrentCycleTime(_gameManager.DataManager.CommonParameters.StartGameCycleTime);
            WorldController.GameTimeController.SetCurrentGameDay(_gameManager.DataManager.CommonParameters.StartGameDay);
            WorldController.GameTimeController.UpdateDayData();
            if (AirplaneManager != null)
            {
                AirplaneManager.ActivateAirplane(0);                
            }

            Player.SetNewGameSettings();
        }

        public void RestoreFromModel(SaveModel saveModel)
        {
            WorldController.GameTimeController.SetCurrentGameDay(saveModel.PlayerSaveModel.CurrentGameDay);
            WorldController.GameTimeController.SetCurrentCycleTime(saveModel.PlayerSaveModel.CurrentCycleTime);
            // After the saved day and cycle time are restored, the clock is advanced by the real
            // time since the last login, truncated to whole seconds.
            WorldController.GameTimeController.AddRealTimeSeconds((int) Player.PlayerStatsController.TimeDiffSinceLastLogin.TotalSeconds);

            // Saved constructions, ground items, electricity and environment are applied only when
            // the save has data for SelectedScene; farming data is refreshed either way.
            if (saveModel.AllScenesSaveModel.ScenesData.ContainsKey(SelectedScene))
            {
                var mySceneSaveModel = saveModel.AllScenesSaveModel.ScenesData[SelectedScene];
                if (mySceneSaveModel.ConstructionObjects != null)
                {
                    ConstructionManager.RebuildMapConstructions(mySceneSaveModel.ConstructionObjects);
                }
                if (mySceneSaveModel.GroundItems != null)
                {
                    GroundPlacedItemsManager.PlaceSavedItems(mySceneSaveModel.GroundItems,_gameManager);
                }

                // Runs after constructions and ground items have been rebuilt.
                ElectricityManager.RestoreFromModel();
                EnviromentManager.SetModels(mySceneSaveModel.EnviromentObjects);
            }
            
            if (AirplaneManager!=null)
            {
                // The day number is total time played divided by the full cycle time, rounded
                // down. Example: a cycle of 1200 and 10000 played give day 8, which is even and
                // later than a saved last airdrop day of 6. So day 8 is recorded and airplane type
                // 4 is activated; day 14 would give type 7, capped to 5.
                int day = Mathf.FloorToInt(saveModel.PlayerSaveModel.TotalSecondsPlayed / WorldController.GameTimeController.GetFullCycleTime());
                if (saveModel.PlayerSaveModel.LastAirDropDay < day && day%2==0)
                {
                    // Recorded on the live player stats, while the comparison above used the value
                    // from the save.
                    Player.PlayerStatsController.LastAirDropDay = day;
                    int airdropType = day / 2;
                    if (airdropType>5)
                    {
                        airdropType = 5;
                    }
                    AirplaneManager.ActivateAirplane(airdropType);
                }
            }
            FarmingManager.RefreshFarmingData();
        }



    }
}
