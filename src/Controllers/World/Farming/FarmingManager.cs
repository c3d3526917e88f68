using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Farming
{
    /// <summary>
    /// Keeps the garden beds of the level, saves them and restores them.
    /// </summary>
    public class FarmingManager : MonoBehaviour
    {
        private GameManager _gameManager;

        /// <summary>
        /// Each garden bed object with the item name it is rebuilt from; destroyed beds are skipped
        /// when saving.
        /// </summary>
        private readonly Dictionary<GameObject, string> _gardenBeds = new Dictionary<GameObject, string>();

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// The bed grows the plant of the same name as its item.
        /// </summary>
        public void GardenBedPlaced(GameObject gardenBed, string itemName, float grownHours)
        {
            gardenBed.GetComponent<GardenBed>().Init(_gameManager, ModelsManager.ModelsData.PlantModels[itemName], grownHours);
            _gardenBeds.Add(gardenBed, itemName);
        }

        public List<GardenBedSaveModel> GetItemsToSerialize()
        {
            var models = new List<GardenBedSaveModel>();
            foreach (var gardenBed in _gardenBeds)
            {
                if (gardenBed.Key == null)
                    continue;
                models.Add(new GardenBedSaveModel
                {
                    BaseItemName = gardenBed.Value,
                    Position = gardenBed.Key.transform.position,
                    Rotation = gardenBed.Key.transform.rotation.eulerAngles,
                    GrownHours = gardenBed.Key.GetComponent<GardenBed>().GrownHours
                });
            }
            return models;
        }

        /// <summary>
        /// Places the garden beds saved for the selected scene.
        /// </summary>
        public void RefreshFarmingData()
        {
            var saveModel = _gameManager.DataManager.SaveLoadManager.GameWorldSaveModel;
            SceneSaveModel sceneModel;
            if (saveModel == null || !saveModel.AllScenesSaveModel.ScenesData.TryGetValue(_gameManager.LevelManager.SelectedScene, out sceneModel))
                return;
            foreach (var gardenBedModel in sceneModel.GardenBeds)
            {
                var item = FactoryManager.ItemBasePool.GetItem(gardenBedModel.BaseItemName) as ItemGroundPlaced;
                var gardenBed = GameResourcesManager.InstantiateFromReferenceGlobal(item.Prefab, null, gardenBedModel.Position,
                    Vector3.one, Quaternion.Euler(gardenBedModel.Rotation));
                GardenBedPlaced(gardenBed, gardenBedModel.BaseItemName, gardenBedModel.GrownHours);
            }
        }
    }
}
