/*
 * A placeable campfire that burns "wood" from a one-slot fuel inventory to convert food from a
 * two-slot source inventory into results placed in a two-slot destination inventory. All progress
 * lives in one ItemProcessStatus. StartAction takes a log and an item and sets OnProgress; Update
 * then advances the burn and conversion timers each frame, finishes items, takes a new log when
 * one burns out and stops when no fuel is left. Finishing an item places its results and at once
 * pulls the next convertible source item. The player can pay money to skip the rest of a
 * conversion, at a price that falls as the conversion progresses. Init must run first; Update does
 * nothing until it has.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.GameInventory;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive {
    public class CampFireInteractive : MonoBehaviour,
        IHitable,
        IInitializable,
        IInventoryThing,
        IBaseInteractive,
        IMoveable,
        IStartable {

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        public ParticleSystem SmokeParticles;
        public GameObject LightGameObject;
        public AudioSource AudioSource;

        public Inventory FuelInventory;
        public Inventory SourceInventory;
        public Inventory DestinationInventory;

        public float StrengthPoints;
        private float _maxHp;
        private Transform _oldParentTransform;
        /// <summary>
        /// These slot counts match the inventories in GetInventoryList's order: fuel, source,
        /// destination.
        /// </summary>
        private const int FUEL_INV_SLOTS_AMOUNT = 1;
        private const int SOURCE_INV_SLOTS_AMOUNT = 2;
        private const int DEST_INV_SLOTS_AMOUNT = 2;

        private GameManager _gameManager;
        private CampfirePanel _panel;

        /// <summary>
        /// GetWorkStatus returns this same object, so callers see the live timers and the live skip
        /// price.
        /// </summary>
        private ItemProcessStatus _processStatus;

        private bool _isInitialized;

        public void Init(GameManager gameManager) {
            _gameManager = gameManager;
            MainGameObject = gameObject;

            FuelInventory = new Inventory();
            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();

            FuelInventory.Init(FUEL_INV_SLOTS_AMOUNT);
            SourceInventory.Init(SOURCE_INV_SLOTS_AMOUNT);
            DestinationInventory.Init(DEST_INV_SLOTS_AMOUNT);

            _maxHp = StrengthPoints;

            _processStatus = new ItemProcessStatus();
            // Time is added from Time.deltaTime, so these values are seconds: one log burns for 20
            // seconds and one item needs 120, which means 6 logs per item.
            _processStatus.FullFuelBurnTime = 20;
            _processStatus.FullResourceConversionTime = 120;
            // The price stays 0 until an item is taken, and SkipIteration refuses a price of 0.
            // FullSkipPrice is the price at the start of each item.
            _processStatus.SkipPrice = 0;
            _processStatus.FullSkipPrice = 10;
            // The fire starts unlit, with no particles, light or sound.
            StopAction();
            _isInitialized = true;
        }

        public void StartAction() {
            // While the fire is already burning, a repeated start changes nothing.
            if (_processStatus.OnProgress)
                return;

            // A log that was left unburnt is kept; otherwise one "wood" is taken from the fuel
            // inventory.
            GetSomeFuel();

            // Without wood the fire does not start and OnProgress stays false.
            if (_processStatus.ItemFuel != null) {
                ActivateBurnEffect();

                // If an item is already mid-conversion from an earlier burn, it is kept and its
                // progress resumes.
                ProcessSourceItem();
                _processStatus.OnProgress = true;
            }

            // Announces the item currently held, with amount 1, whether it was picked just now or
            // earlier.
            if (_processStatus != null && _processStatus.ItemProcessing != null)
                EventBus.Instance.Publish(Topic.OnConvertItemStarted,
                    new ConvertItemMessage(Topic.OnConvertItemStarted, ConvertDevice.Campfire,
                        _processStatus.ItemProcessing.Names[0], 1));
        }

        public void SkipIteration() {
            // Skipping needs an item in progress and a positive price. A player with too little
            // money is left unchanged.
            if (_processStatus.ItemProcessing != null && _processStatus.SkipPrice > 0) {
                int playerMoney = _gameManager.GameMoney.GetMoneyAmount();
                if (playerMoney >= _processStatus.SkipPrice) {
                    // The new balance and the negative change are passed to WriteMoney together.
                    _gameManager.GameMoney.WriteMoney(playerMoney - _processStatus.SkipPrice,
                        -_processStatus.SkipPrice);
                    // Results are produced at once, whether or not the fire is burning.
                    FinalizeItem();
                }
            }
        }

        /// <summary>
        /// Takes one unit from the first source slot, in slot order, whose food item has a
        /// "campfire" conversion whose results all fit in the destination. Items that do not fit
        /// are skipped, so a later slot can still be chosen.
        /// </summary>
        private void ProcessSourceItem() {
            if (_processStatus.ItemProcessing != null)
                return;

            for (int i = 0; i < SourceInventory.Slots.Count; i++) {
                ItemHolder itemHolder = SourceInventory.Slots[i].PlacedItem;
                if (itemHolder != null && itemHolder.Amount > 0 && itemHolder.Item is ItemFood) {
                    ItemFood foodItem = itemHolder.Item as ItemFood;
                    if (foodItem.Conversion != null && foodItem.Conversion.ConverterType == "campfire") {
                        bool canBeConverted = true;
                        foreach (var convertResult in foodItem.Conversion.ConvertResult) {
                            bool destAreaAbleToGetResult = DestinationInventory.CanBeAddedItem(convertResult.Key, convertResult.Value);
                            if (!destAreaAbleToGetResult) {
                                canBeConverted = false;
                                break;
                            }
                        }
                        if (!canBeConverted)
                            continue;

                        _processStatus.ItemProcessing = foodItem;
                        // Each new item starts its timer from zero and its skip price at the full
                        // amount.
                        _processStatus.CurrentResourceConversionTime = 0;
                        _processStatus.SkipPrice = _processStatus.FullSkipPrice;
                        itemHolder.Amount -= 1;
                        // An emptied holder is cleared from its slot.
                        if (itemHolder.Amount == 0)
                            SourceInventory.Slots[i].PlacedItem = null;
                        break;
                    }
                }
            }
        }

        public ItemProcessStatus GetWorkStatus() {
            return _processStatus;
        }

        private void Update() {
            if (!_isInitialized)
                return;
            // Both timers advance only while the fire burns, so a conversion pauses whenever fuel
            // runs out.
            if (_processStatus.OnProgress) {
                float deltaTime = Time.deltaTime;
                _processStatus.CurrentFuelBurnTime += deltaTime;
                if (_processStatus.ItemProcessing != null) {
                    _processStatus.CurrentResourceConversionTime += deltaTime;
                    // The price falls linearly with the remaining share of time, rounded up. With
                    // a full price of 10 and 30 of 120 seconds done, 10 * 90 / 120 = 7.5, which
                    // rounds up to 8. At 119.5 seconds it is still 1, so it reaches 0 only once
                    // the time has run out.
                    _processStatus.SkipPrice =
                        Mathf.CeilToInt(_processStatus.FullSkipPrice *
                                        ((_processStatus.FullResourceConversionTime -
                                          _processStatus.CurrentResourceConversionTime) /
                                         _processStatus.FullResourceConversionTime));
                    // FinalizeItem may pull the next source item within this same frame.
                    if (_processStatus.CurrentResourceConversionTime >= _processStatus.FullResourceConversionTime) {
                        FinalizeItem();
                    }
                }

                // When a log burns out, another is taken. If none is left, the fire stops and
                // keeps the current item and its progress for a later StartAction. If a new log is
                // found and nothing is converting, an item is pulled in, which catches source
                // items added while the fire kept burning.
                if (_processStatus.CurrentFuelBurnTime >= _processStatus.FullFuelBurnTime) {
                    _processStatus.CurrentFuelBurnTime = 0;
                    _processStatus.ItemFuel = null;
                    GetSomeFuel();
                    if (_processStatus.ItemFuel == null) {
                        StopAction();
                        if (_panel != null)
                            _panel.Refresh();
                    } else if (_processStatus.ItemProcessing == null)
                        ProcessSourceItem();
                }
            }
        }

        private void FinalizeItem() {
            // The cast relies on ProcessSourceItem, which only sets ItemFood items that have a
            // campfire conversion.
            foreach (var result in (_processStatus.ItemProcessing as ItemFood).Conversion.ConvertResult) {
                // Each result becomes a new holder created from its item name and amount.
                PlaceResult(FactoryManager.ItemHolderFactory.GetItem(result.Key, result.Value));
            }

            _processStatus.ItemProcessing = null;
            _processStatus.CurrentResourceConversionTime = 0;
            // The next convertible item is pulled in straight away, even when this call came from
            // SkipIteration.
            ProcessSourceItem();

            if (_panel != null)
                _panel.Refresh();
        }

        /// <summary>
        /// Stopping leaves the current item, the held log and both timers as they are, so
        /// StartAction resumes where it left off.
        /// </summary>
        public void StopAction() {
            _processStatus.OnProgress = false;
            SmokeParticles.Stop();
            LightGameObject.SetActive(false);
            AudioSource.Stop();
        }

        public bool Use(PlayerViewController pvc = null) {
            PlayerViewController playerViewController = _gameManager.LevelManager.Player;
            // The panel receives its type name and this object as the startable target.
            _panel = playerViewController.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(
                new Dictionary<string, object> {
                    { "item_convert_panel", "CampfirePanel" },
                    { "startable_object", this }
                }) as CampfirePanel;
            _panel.SetInventories(FuelInventory, SourceInventory, DestinationInventory);
            // The source and destination inventories are flagged for redraw before the refresh;
            // the fuel inventory is not flagged.
            SourceInventory.ChangedAndNeedsRefresh = true;
            DestinationInventory.ChangedAndNeedsRefresh = true;
            _panel.Refresh();

            return true;
        }

        public void Hit(ItemBase item, float damageCoeff) {
            // Damage is scaled by the coefficient, as at the other placeables.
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
        /// The order is fuel, source, destination, which is the order SetInventoryList reads back
        /// by index.
        /// </summary>
        public List<Inventory> GetInventoryList() {
            List<Inventory> inventoryList = new List<Inventory>();
            inventoryList.Add(FuelInventory);
            inventoryList.Add(SourceInventory);
            inventoryList.Add(DestinationInventory);
            return inventoryList;
        }

        public void SetInventoryList(List<Inventory> inventoryList) {
            // A non-empty list is read at indices 0 to 2 in GetInventoryList's order.
            if (inventoryList != null && inventoryList.Count > 0) {
                FuelInventory = inventoryList[0];
                SourceInventory = inventoryList[1];
                DestinationInventory = inventoryList[2];
            }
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

        private void GetSomeFuel() {
            // A log still burning is not replaced, so no extra wood is used.
            if (_processStatus.ItemFuel != null)
                return;

            // One "wood" is taken only if the fuel inventory has it; otherwise nothing changes.
            bool removed = FuelInventory.RemoveAmountResourceByName("wood", 1);
            if (removed) {
                // The fuel is a shared "wood" item from the pool, and its burn timer restarts at
                // zero.
                _processStatus.ItemFuel = FactoryManager.ItemBasePool.GetItem("wood");
                _processStatus.CurrentFuelBurnTime = 0;
                if (_panel != null)
                    _panel.Refresh();
                ActivateBurnEffect();
                // The achievement unlock is called for every log taken, not only the first.
                _gameManager.DataManager.SocialManager.AchievementsController.Unlock(AchievementType.Firemage);
            }
        }

        private void ActivateBurnEffect() {
            SmokeParticles.Play();
            LightGameObject.SetActive(true);
            AudioSource.Play();
        }

        /// <summary>
        /// The finish event is published before the results are added to the destination inventory.
        /// </summary>
        private void PlaceResult(ItemHolder itemHolder) {
            EventBus.Instance.Publish(Topic.OnConvertItemFinished,
                new ConvertItemMessage(Topic.OnConvertItemFinished, ConvertDevice.Campfire,
                    itemHolder.Item.Names[0], itemHolder.Amount));
            DestinationInventory.Add(itemHolder);
        }

        private void SelfDestroy() {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }
    }
}
