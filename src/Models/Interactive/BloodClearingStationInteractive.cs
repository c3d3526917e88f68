/*
 * A placeable station with a one-slot blood inventory. Using it opens the player's panel bound to
 * that inventory and hooks the panel's start action to this station. Each start consumes one
 * "plasma" from the inventory and lowers the player's infection stat by 10, then refreshes the
 * panel. The station can also be hit until it is removed, carried like other placeables, and have
 * its inventory read and replaced through GetInventoryList and SetInventoryList. StrengthPoints
 * must be set before Init, which copies it as the maximum.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.GameInventory;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive {
    public class BloodClearingStationInteractive : MonoBehaviour,
        IHitable,
        IInitializable,
        IInventoryThing,
        IBaseInteractive,
        IMoveable {

        public Inventory BloodInventory;
        public float StrengthPoints;

        private BloodClearingStationPanel _panel;
        /// <summary>
        /// This is the amount passed to the infection stat for each unit of plasma; it is negative,
        /// so infection drops by 10 each time.
        /// </summary>
        private static int ClearInfectionEffect = -10;

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        private float _maxHp;
        private Transform _oldParentTransform;

        private GameManager _gameManager;

        private bool _isInitialized;


        public void Init(GameManager gameManager) {
            _gameManager = gameManager;
            MainGameObject = gameObject;
            // The inventory is created anew, so Init drops any items the station held before.
            BloodInventory = new Inventory();
            // One slot holds the blood resource.
            BloodInventory.Init(1);
            _maxHp = StrengthPoints;
            _isInitialized = true;
        }

        public bool Use(PlayerViewController pvc = null) {
            PlayerViewController playerViewController = _gameManager.LevelManager.Player;
            _panel = playerViewController.PlayerUiController.GameScreenView.PlayerPanel
                    .ShowWithParams(new Dictionary<string, object> {
                        { "blood_clearing_station_panel", BloodInventory }
                    }) as
                BloodClearingStationPanel;
            // The panel is shared by all stations, so it starts only the one last opened.
            _panel.StartAction = OnStartBloodClearing;

            return true;
        }

        public void Hit(ItemBase item, float damageCoeff) {
            // Damage is scaled by the coefficient, so an item with 20 damage points and a
            // coefficient of 0.5 removes 10 strength.
            StrengthPoints -= item.DamagePoints * damageCoeff;
            if (StrengthPoints <= 0)
                SelfDestroy();
        }

        public MaterialType GetMaterialType() {
            return MaterialType.Wood;
        }

        public float GetHp() {
            return StrengthPoints;
        }

        public bool NeedShowDamage() {
            return true;
        }

        public void SetMaxHp(float newHp) {
            StrengthPoints = newHp;
        }

        public float GetMaxHp() {
            return _maxHp;
        }

        /// <summary>
        /// Each call builds a new one-element list, and index 0 is where SetInventoryList reads it
        /// back.
        /// </summary>
        public List<Inventory> GetInventoryList() {
            List<Inventory> inventoryList = new List<Inventory>();
            inventoryList.Add(BloodInventory);
            return inventoryList;
        }

        public void SetInventoryList(List<Inventory> inventoryList) {
            // A null or empty list keeps the current inventory; only the first entry is used.
            if (inventoryList != null && inventoryList.Count > 0)
                BloodInventory = inventoryList[0];
        }

        public bool Grab(PlayerViewController player) {
            _oldParentTransform = transform.parent;
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;

            return true;
        }

        public bool Place() {
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;

            return true;
        }

        private void SelfDestroy() {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        private void OnStartBloodClearing() {
            // With no plasma the call returns early, so the stat is unchanged and the panel is not
            // refreshed.
            bool removed = BloodInventory.RemoveAmountResourceByName("plasma", 1);
            if (!removed)
                return;
            _gameManager.LevelManager.Player.PlayerStatsController.Infection.UpdateStat(ClearInfectionEffect);
            _panel.Refresh();
        }
    }
}
