/*
 * Grows a placed bed's plant over game time and hands out its harvest. Init takes the plant model
 * and saved progress and sizes the plant at once. Update adds game hours each frame until
 * HoursToGrow is reached. Use pays out FinalItemAmount of FinalItemName to the player's inventory
 * when grown, then starts over from zero. GrownHours is the shared state: the plant's scale
 * follows it, and FarmingManager reads it when saving.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Farming
{
    /// <summary>
    /// A garden bed whose plant grows from StartSize to EndSize in HoursToGrow game hours. Using
    /// the grown bed harvests the final item and plants anew.
    /// </summary>
    public class GardenBed : MonoBehaviour, IBaseInteractive
    {
        public Transform Plant;

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public float GrownHours { get; private set; }

        private GameManager _gameManager;
        private PlantModel _plantModel;

        public void Init(GameManager gameManager, PlantModel plantModel, float grownHours)
        {
            _gameManager = gameManager;
            _plantModel = plantModel;
            MainGameObject = gameObject;
            GrownHours = grownHours;
            // Adding zero hours only applies the scale for the restored progress, so a loaded bed
            // shows its saved size straight away.
            Grow(0f);
        }

        private bool IsGrown()
        {
            return GrownHours >= _plantModel.HoursToGrow;
        }

        private void Update()
        {
            // With a full day cycle of 1200 s, each second adds 24 / 1200 = 0.02 game hours.
            if (_plantModel != null && !IsGrown())
            {
                // A game hour is a 24th of the day cycle.
                Grow(Time.deltaTime * 24f / _gameManager.LevelManager.WorldController.GameTimeController.GetFullCycleTime());
            }
        }

        private void Grow(float hours)
        {
            // Clamping keeps the lerp factor within 0..1 and makes IsGrown true exactly at the
            // end; with HoursToGrow 10 and GrownHours 5, the plant sits halfway between StartSize
            // and EndSize.
            GrownHours = Mathf.Min(GrownHours + hours, _plantModel.HoursToGrow);
            Plant.localScale = Vector3.Lerp(_plantModel.StartSize, _plantModel.EndSize, GrownHours / _plantModel.HoursToGrow);
        }

        public bool Use(PlayerViewController pvc = null)
        {
            if (IsGrown())
            {
                _gameManager.LevelManager.Player.InventoryController.PlayerInventory.AddItem(_plantModel.FinalItemName,
                    _plantModel.FinalItemAmount);
                GrownHours = 0f;
                Grow(0f);
            }
            return true;
        }
    }
}
