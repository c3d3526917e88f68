/*
 * A placeable well that converts resources. Each run takes one unit of the first source resource
 * whose conversion targets the "well" converter and whose results fit the destination. Update
 * drives a 30-second timer, and at the end the conversion results are added to the destination.
 * FinalizeItem looks for the next unit at once, so a running well keeps going until no slot
 * qualifies, and only then clears OnProgress. A paid skip finishes the current unit immediately.
 * Init must run first, and the process state can be saved and restored through GetSaveModel and
 * SetProcessingData.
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
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.UI.GameUi.GameInventory;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class WellInteractive : MonoBehaviour, IHitable, IInitializable, IInventoryThing, IProcessingItemThing, IBaseInteractive, IMoveable, IStartable
    {
        public GameObject MainGameObject { get; set; }
        public Inventory SourceInventory;
        public Inventory DestinationInventory;
        public float StrengthPoints;
        public int GlobalId { get; set; }

        private float _maxHp;
        private Transform _oldParentTransform;
        private GameManager _gameManager;
        private WellPanel _panel;
        private ItemProcessStatus _processStatus;

        /// <summary>
        /// Two slots each for input and output.
        /// </summary>
        private const int SOURCE_INV_SLOTS_AMOUNT = 2;
        private const int DEST_INV_SLOTS_AMOUNT = 2;

        private bool _isInitialized = false;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;

            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();
            SourceInventory.Init(SOURCE_INV_SLOTS_AMOUNT);
            DestinationInventory.Init(DEST_INV_SLOTS_AMOUNT);

            _maxHp = StrengthPoints;

            _processStatus = new ItemProcessStatus();
            // 30 seconds per unit, with a full skip price of 20.
            _processStatus.FullResourceConversionTime = 30f;
            _processStatus.SkipPrice = 0;
            _processStatus.FullSkipPrice = 20;
            StopAction();

            _isInitialized = true;
        }

        public void StartAction()
        {
            if (_processStatus.OnProgress)
                return;

            ProcessSourceItem();
            // The well runs only if an item is held, whether newly taken or left from a stop or a
            // restored save.
            _processStatus.OnProgress = _processStatus.ItemProcessing != null;

            if (_processStatus.ItemProcessing != null)
                EventBus.Instance.Publish(Topic.OnConvertItemStarted, new ConvertItemMessage(Topic.OnConvertItemStarted,
                    ConvertDevice.Well, _processStatus.ItemProcessing.Names[0], 1));
        }

        public void SkipIteration()
        {
            // The player pays the current time-scaled price. A stopped run can be skipped too; the
            // next unit is then taken but waits for StartAction.
            if (_processStatus.ItemProcessing != null && _processStatus.SkipPrice > 0)
            {
                int currentValue = _gameManager.GameMoney.GetMoneyAmount();
                if (currentValue >= _processStatus.SkipPrice)
                {
                    _gameManager.GameMoney.WriteMoney(currentValue - _processStatus.SkipPrice, -_processStatus.SkipPrice);
                    FinalizeItem();
                }
            }
        }

        private void ProcessSourceItem()
        {
            // A unit already in process is kept, so no second unit is consumed.
            if (_processStatus.ItemProcessing != null)
                return;

            // Search item
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                ItemHolder itemHolder = SourceInventory.Slots[i].PlacedItem;
                if (itemHolder != null && itemHolder.Amount > 0)
                {
                    if (itemHolder.Item is ItemResource && (itemHolder.Item as ItemResource).Conversion != null
                        && (itemHolder.Item as ItemResource).Conversion.ConverterType == "well")
                    {
                        // Check place for result in inventory
                        bool hasPlace = true;
                        ItemResource itemInProcess = itemHolder.Item as ItemResource;
                        // Each result is checked on its own against the current destination, and
                        // any one that cannot be added rejects this slot.
                        foreach (KeyValuePair<string, int> entry in itemInProcess.Conversion.ConvertResult)
                        {
                            if (!DestinationInventory.CanBeAddedItem(entry.Key, entry.Value))
                            {
                                hasPlace = false;
                                break;
                            }
                        }
                        // Results that do not fit skip only this slot; the next slot is still
                        // tried.
                        if (!hasPlace)
                            continue;

                        // Start process
                        _processStatus.ItemProcessing = itemInProcess;
                        _processStatus.CurrentResourceConversionTime = 0f;
                        // Each new unit starts at the full skip price, which Update then lowers
                        // with the remaining time.
                        _processStatus.SkipPrice = _processStatus.FullSkipPrice;

                        // One unit is taken from the holder itself, and a slot emptied this way is
                        // cleared.
                        itemHolder.Amount -= 1;

                        if (itemHolder.Amount == 0)
                        {
                            SourceInventory.Slots[i].PlacedItem = null;
                        }
                        return;
                    }
                }
            }

            // Stop if item not founded
            if (_processStatus.OnProgress)
                StopAction();
        }

        public ItemProcessStatus GetWorkStatus()
        {
            return _processStatus;
        }

        private void Update()
        {
            if (!_isInitialized)
                return;

            if (_processStatus.OnProgress)
            {
                float deltaTime = Time.deltaTime;
                if (_processStatus.ItemProcessing != null)
                {
                    _processStatus.CurrentResourceConversionTime += deltaTime;
                    // For example, with 30 s total and 12 s elapsed: 20 * 18 / 30 = 12.
                    _processStatus.SkipPrice = Mathf.CeilToInt(_processStatus.FullSkipPrice * ((_processStatus.FullResourceConversionTime - _processStatus.CurrentResourceConversionTime) / _processStatus.FullResourceConversionTime));
                    if (_processStatus.CurrentResourceConversionTime >= _processStatus.FullResourceConversionTime)
                    {
                        FinalizeItem();
                    }
                }
            }
        }

        private void FinalizeItem()
        {
            // Every result entry is added with its listed amount and condition 1f.
            foreach (KeyValuePair<string, int> entry in (_processStatus.ItemProcessing as ItemResource).Conversion.ConvertResult)
            {
                PlaceResult(FactoryManager.ItemHolderFactory.GetItem(entry.Key, entry.Value, 1f));
            }

            _processStatus.ItemProcessing = null;
            _processStatus.CurrentResourceConversionTime = 0f;
            // Chains into the next unit; OnProgress is left unchanged if one is found.
            ProcessSourceItem();

            if (_panel != null)
            {
                _panel.Refresh();
            }
        }

        /// <summary>
        /// Pauses only; the item and elapsed time are kept for the next StartAction.
        /// </summary>
        public void StopAction()
        {
            _processStatus.OnProgress = false;
        }

        /// <summary>
        /// Opens the player panel in well mode with this well as the startable object and redraws
        /// both inventories.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            PlayerViewController playerController = _gameManager.LevelManager.Player;
            _panel = playerController.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(
                new Dictionary<string, object>() { { "item_convert_panel", "WellPanel" }, { "startable_object", this } }) as WellPanel;

            _panel.SetInventories(null, SourceInventory, DestinationInventory);
            SourceInventory.ChangedAndNeedsRefresh = true;
            DestinationInventory.ChangedAndNeedsRefresh = true;
            _panel.Refresh();
            return true;
        }

        #region IHittable
        public void Hit(ItemBase item, float damageCoeff)
        {
            // Damage is the weapon's DamagePoints times the coefficient; reaching 0 or below
            // removes the well from the world.
            StrengthPoints -= item.DamagePoints * damageCoeff;
            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public bool NeedShowDamage()
        {
            return true;
        }
        #endregion

        public void SetMaxHp(float newHp)
        {
            // Changes only StrengthPoints; GetMaxHp keeps returning the value captured at Init.
            StrengthPoints = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public List<Inventory> GetInventoryList()
        {
            List<Inventory> inventories = new List<Inventory>();
            inventories.Add(SourceInventory);
            inventories.Add(DestinationInventory);

            return inventories;
        }

        public void SetInventoryList(List<Inventory> inventoryList)
        {
            // Expects the source inventory first and the destination second; a null or empty list
            // keeps the current inventories.
            if (inventoryList != null && inventoryList.Count > 0)
            {
                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];
            }
        }

        public bool Grab(PlayerViewController player)
        {
            // Saved so Place can put the well back under its previous parent; the well is made
            // kinematic while carried.
            _oldParentTransform = transform.parent;
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;
            return true;
        }

        public bool Place()
        {
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }

        private void PlaceResult(ItemHolder itemHolder)
        {
            EventBus.Instance.Publish(Topic.OnConvertItemFinished, new ConvertItemMessage(Topic.OnConvertItemFinished,
                ConvertDevice.Well, itemHolder.Item.Names[0], itemHolder.Amount));
            DestinationInventory.Add(itemHolder);
        }

        private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        public ItemProcessingSaveModel GetSaveModel()
        {
            // Skip prices are not part of the saved state.
            return _processStatus.GetSaveModel();
        }

        public void SetProcessingData(ItemProcessingSaveModel saveModel)
        {
            // Needs Init to have run, since the process status is created there.
            _processStatus.RestoreFromModel(saveModel);
        }
    }
}
