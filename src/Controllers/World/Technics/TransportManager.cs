/*
 * Creates and tracks the scene's cars. Init must run first, because it creates the list and finds
 * the scene's CarPlacer. RefreshCarsData destroys every OihCarController in the scene and then
 * rebuilds the cars from the saved scene data, or falls back to a single "Pickup" at the
 * CarPlacer. GetItemsToSerialize turns the tracked cars back into save models, and RespawnCar
 * moves the first car back to the placer.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    public class TransportManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private List<OihCarController> _cars;
        private CarPlacer _carPlacer;
        
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _cars = new List<OihCarController>();
            FindCarPlacer();
        }

        public void RefreshCarsData(bool isNewGame = false)
        {
            var saveLoadManager = _gameManager.DataManager.SaveLoadManager;
            var levelManager = _gameManager.LevelManager;

            ClearPlacedCars();
            // Saved cars are used only when this is not a new game, a save exists and it holds the
            // selected scene. A scene entry with zero cars also falls back to the default.
            if (!isNewGame && saveLoadManager.GameWorldSaveModel != null && saveLoadManager.GameWorldSaveModel.AllScenesSaveModel.ScenesData.ContainsKey(levelManager.SelectedScene))
            {
                var sceneModel = saveLoadManager.GameWorldSaveModel.AllScenesSaveModel.ScenesData[levelManager.SelectedScene];
                if (sceneModel.Cars.Count > 0)
                {
                    foreach (var car in sceneModel.Cars)
                    {
                        var instCar = PlaceCar(car.PrefabName);
                        // Init must come before SetCarData, which writes into dictionaries Init
                        // creates. PrefabName is set after Init because Init sets it to "Pickup".
                        instCar.Init(_gameManager);
                        instCar.PrefabName = car.PrefabName;
                        instCar.SetCarData(car);
                        _cars.Add(instCar);
                    }
                }
                else
                {
                    PlaceCarsByDefault();
                }
            }
            else
            {
                PlaceCarsByDefault();
            }
        }

        /// <summary>
        /// A scene without a CarPlacer gets no default car.
        /// </summary>
        private void PlaceCarsByDefault()
        {
            if (_carPlacer == null)
            {
                return;
            }
            var carDefault = PlaceCar("Pickup");
            carDefault.Init(_gameManager);
            carDefault.PrefabName = "Pickup";
            carDefault.gameObject.transform.position = _carPlacer.transform.position;
            carDefault.gameObject.transform.rotation = _carPlacer.transform.rotation;
            _cars.Add(carDefault);
        }

        private OihCarController PlaceCar(string carPrefabName)
        {
            var model = GameResourcesManager.InstantiateFromReference(carPrefabName);
            return model.GetComponent<OihCarController>();
        }

        /// <summary>
        /// Skipped while the player is in any car. Only the first tracked car is moved.
        /// </summary>
        public void RespawnCar()
        {
            if (_gameManager.LevelManager.Player.WorldInteractionController.CarController != null)
            {
                return;
            }
            if (_cars.Count > 0)
            {
                _cars[0].transform.position = _carPlacer.transform.position;
                _cars[0].transform.rotation = _carPlacer.transform.rotation;
            }
        }

        public List<CarSaveModel> GetItemsToSerialize()
        {
            var carModels = new List<CarSaveModel>();
            foreach (var car in _cars)
            {
                // Cars destroyed in Unity compare equal to null and are skipped.
                if (car == null)
                    continue;
                carModels.Add(car.GetModel());
            }

            return carModels;
        }

        private void FindCarPlacer()
        {
            _carPlacer = FindObjectOfType<CarPlacer>();
        }

        /// <summary>
        /// Destroys every car found in the scene, including ones this manager never tracked.
        /// </summary>
        private void ClearPlacedCars()
        {
            _cars = new List<OihCarController>();
            var inWorldCars = FindObjectsOfType<OihCarController>();
            foreach (var car in inWorldCars)
            {
                Destroy(car.gameObject);
            }
        }
    }
}
