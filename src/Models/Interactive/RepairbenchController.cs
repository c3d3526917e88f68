/*
 * A placeable repair bench with a one-slot source inventory. When that slot holds a worn handy
 * item, a repair recipe scaled by the wear is built and shown on the panel. StartAction charges
 * the player for the recipe, takes the item and starts a 120-second timer, which Update advances.
 * When the timer ends or the player pays to skip, FinalizeItem puts a fresh copy with condition 1
 * into the one-slot destination inventory. Init must run first because it creates the inventories
 * and the process status. The bench can also be carried, hit and destroyed.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.UI.GameUi.GameInventory;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class RepairbenchController : MonoBehaviour, IHitable, IInitializable, IInventoryThing, IBaseInteractive, IMoveable, IStartable
    {
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        /// <summary>
        /// Shown while a repair runs; ShangeLampState toggles it together with the lamp color.
        /// </summary>
        public GameObject LampLight;
        /// <summary>
        /// Its material at index 1 is the one recolored, so the renderer needs at least two
        /// materials.
        /// </summary>
        public MeshRenderer LamplRenderer;
        public Color SwitchOnLampColor;
        public Color SwitchOffLampColor;

        public Inventory SourceInventory;
        public Inventory DestinationInventory;
        public float StrengthPoints;

        /// <summary>
        /// StrengthPoints as it was at Init; SetMaxHp later changes only StrengthPoints, so
        /// GetMaxHp keeps returning this value.
        /// </summary>
        private float _maxHp;
        private Transform _oldParentTransform;
        private GameManager _gameManager;
        private RepairbenchPanel _panel;
        private ItemProcessStatus _processStatus;
        /// <summary>
        /// Maps a resource name to the amount the player must pay for the current repair; it is
        /// rebuilt on every source change.
        /// </summary>
        private Dictionary<string, int> _currentRepairRecipe = new Dictionary<string, int>();

        private const int SOURCE_INV_SLOTS_AMOUNT = 1;
        private const int DEST_INV_SLOTS_AMOUNT = 1;

        private bool _isInitialized = false;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;

            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();
            SourceInventory.Init(SOURCE_INV_SLOTS_AMOUNT);
            DestinationInventory.Init(DEST_INV_SLOTS_AMOUNT);

            // Keeps the recipe in step with the source slot; OnDestroy and SetInventoryList remove
            // this handler again.
            SourceInventory.OnChange += OnSourceInventoryChanged;

            _maxHp = StrengthPoints;

            _processStatus = new ItemProcessStatus();
            // Each repair takes 120 seconds. SkipPrice starts at 0, and Update derives it from
            // FullSkipPrice and the remaining time.
            _processStatus.FullResourceConversionTime = 120f;
            _processStatus.SkipPrice = 0;
            _processStatus.FullSkipPrice = 10;
            // Leaves the bench idle with the lamp off.
            StopAction();

            _isInitialized = true;
        }

        private void Update()
        {
            if (!_isInitialized)
                return;

            if (_processStatus.OnProgress)
            {
                float deltaTime = Time.deltaTime;
                // A stopped but unfinished repair keeps its item and elapsed time, so only
                // OnProgress halts the timer.
                if (_processStatus.ItemProcessing != null)
                {
                    _processStatus.CurrentResourceConversionTime += deltaTime;
                    // The skip price is the full price scaled by the share of time left, rounded
                    // up. For example, with 120 s total and 90 s elapsed: 10 * 30 / 120 = 2.5,
                    // which becomes 3. It reaches 0 only when the repair is done.
                    _processStatus.SkipPrice = Mathf.CeilToInt(_processStatus.FullSkipPrice * ((_processStatus.FullResourceConversionTime - _processStatus.CurrentResourceConversionTime) / _processStatus.FullResourceConversionTime));
                    if (_processStatus.CurrentResourceConversionTime >= _processStatus.FullResourceConversionTime)
                    {
                        FinalizeItem();
                    }
                }
            }
        }

        void OnDestroy()
		{
            UnsubscribeSourceInventoryChangeEvent();
		}

        void UnsubscribeSourceInventoryChangeEvent()
		{
			if (SourceInventory != null)
            {
                SourceInventory.OnChange -= OnSourceInventoryChanged;
            }
        }

        void OnSourceInventoryChanged()
		{
            // Clears the recipe first, so an empty slot or an unworn or non-handy item leaves no
            // recipe.
            _currentRepairRecipe.Clear();
            _panel.ShowRecipe(null);

            ItemHolder itemHolder = SourceInventory.Slots[0].PlacedItem;
            if (itemHolder != null && itemHolder.Amount > 0 && itemHolder.Item is ItemHandy)
            {
                float condition = SourceInventory.Slots[0].PlacedItem.Condition;
                if (condition < 1f)
                {
                    var keysList = new List<string>(SourceInventory.Slots[0].PlacedItem.Item.Recipe.Keys);
                    foreach (var key in keysList)
                    {
                        // Each ingredient costs its recipe amount * (1 - condition) * 0.9,
                        // truncated. For example, 10 wood at condition 0.4 gives 10 * 0.6 * 0.9 =
                        // 5.4, so 5.
                        _currentRepairRecipe[key] = (int)(SourceInventory.Slots[0].PlacedItem.Item.Recipe[key] * (1f - condition) * 0.9);
                        // A cost that truncates to 0 is raised to 1. For example, 1 unit at
                        // condition 0.5 gives 0.45, which becomes 0 and then 1. Each ingredient
                        // therefore costs at least one.
                        _currentRepairRecipe[key] = _currentRepairRecipe[key] != 0 ? _currentRepairRecipe[key] : 1;
                    }
                    _panel.ShowRecipe(_currentRepairRecipe);
                }
            }
        }

        public bool Grab(PlayerViewController player)
        {
            // Saved so Place can put the bench back under its previous parent.
            _oldParentTransform = transform.parent;
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            // Kinematic while carried, so physics does not pull the bench away from the carry
            // point.
            GetComponent<Rigidbody>().isKinematic = true;
            return true;
        }

        public bool Place()
        {
            // Restores the parent saved by Grab and hands the bench back to physics.
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            PlayerViewController playerController = _gameManager.LevelManager.Player;
            // Opens the player panel in repair-bench mode with this bench as the startable object;
            // the cast yields null if another panel type comes back.
            _panel = playerController.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(
                new Dictionary<string, object>() { { "item_convert_panel", "RepairbenchPanel" }, { "startable_object", this } }) as RepairbenchPanel;

            _panel.SetInventories(null, SourceInventory, DestinationInventory);
            // Flags both inventories so the panel redraws them on Refresh.
            SourceInventory.ChangedAndNeedsRefresh = true;
            DestinationInventory.ChangedAndNeedsRefresh = true;
            _panel.Refresh();
            // Opening the panel does not change the inventory, so the recipe is rebuilt and shown
            // here directly.
            OnSourceInventoryChanged();
            return true;
        }

        public List<Inventory> GetInventoryList()
        {
            List<Inventory> inventories = new List<Inventory>();
            inventories.Add(SourceInventory);
            inventories.Add(DestinationInventory);

            return inventories;
        }

        /// <summary>
        /// Expects the source inventory first and the destination second. A null list keeps the
        /// current ones. The change handler moves from the old source to the new one.
        /// </summary>
        public void SetInventoryList(List<Inventory> inventoryList)
        {
            if (inventoryList != null)  
            {
                UnsubscribeSourceInventoryChangeEvent();

                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];

                SourceInventory.OnChange += OnSourceInventoryChanged;
            }
        }

        public void StartAction()
        {
            ItemHolder itemHolder = DestinationInventory.Slots[0].PlacedItem;
            // Refused while a repair is already running or while the one-slot output still holds a
            // finished item.
            if (_processStatus.OnProgress || itemHolder != null)
                return;

            // True both for a new repair and for resuming a stopped one.
            if (ProcessSourceItem())
            {
                _processStatus.OnProgress = true;
                ShangeLampState(true);
            }

            // Published for new and resumed repairs alike, since both leave an item in process.
            if (_processStatus.ItemProcessing != null)
                EventBus.Instance.Publish(Topic.OnConvertItemStarted, new ConvertItemMessage(Topic.OnConvertItemStarted,
                    ConvertDevice.RepairBench, _processStatus.ItemProcessing.Names[0], 1));
        }

        public void SkipIteration()
        {
            // Works while a repair is stopped as well, because it checks only the item and the
            // price. The player pays the current time-scaled price, and WriteMoney receives the
            // new total and the change.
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

        private bool HasRepairResources()
        {
            // Fails on the first ingredient the player holds too little of; an empty recipe
            // passes.
            foreach (KeyValuePair<string, int> entry in _currentRepairRecipe)
            {
                int playerResourceAmount = _gameManager.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName(entry.Key);
                if (entry.Value > playerResourceAmount)
                    return false;
            }
            return true;
        }

        private bool ProcessSourceItem()
        {
            // A repair that was stopped goes on where it was.
            if (_processStatus.ItemProcessing != null)
                return true;

            ItemHolder itemHolderInProcess = SourceInventory.Slots[0].PlacedItem;

            if (itemHolderInProcess != null && itemHolderInProcess.Amount > 0)
            {
                // Relies on the recipe that OnSourceInventoryChanged built for this same slot.
                if (itemHolderInProcess.Item is ItemHandy && SourceInventory.Slots[0].PlacedItem.Condition < 1f && HasRepairResources())
                {
                    // The player is charged first: removing the item rebuilds the recipe. The worn
                    // item comes back as a fresh copy with condition 1 in FinalizeItem.
                    foreach (KeyValuePair<string, int> entry in _currentRepairRecipe)
                    {
                        _gameManager.LevelManager.Player.InventoryController.PlayerInventory.RemoveAmountResourceByName(entry.Key, entry.Value);
                    }
                    SourceInventory.RemoveAmountResourceByName(SourceInventory.Slots[0].PlacedItem.Item.Names[0], 1);

                    // The item reference was read before the removal, so it is still available to
                    // record.
                    _processStatus.ItemProcessing = itemHolderInProcess.Item;
                    _processStatus.CurrentResourceConversionTime = 0f;
                    return true;
                }
            }
            return false;
        }

        public ItemProcessStatus GetWorkStatus()
        {
            return _processStatus;
        }

        private void FinalizeItem()
        {
            // The result is created from the item's first name with amount 1 and condition 1f.
            PlaceResult(FactoryManager.ItemHolderFactory.GetItem(_processStatus.ItemProcessing.Names[0], 1, 1f));
            _processStatus.ItemProcessing = null;
            _processStatus.CurrentResourceConversionTime = 0f;
            _processStatus.OnProgress = false;
            ShangeLampState(false);

            // Stays null until the bench has been used at least once.
            if (_panel != null)
            {
                _panel.Refresh();
            }
        }

        /// <summary>
        /// Pauses only; the item and elapsed time are kept, so the next StartAction resumes the
        /// repair.
        /// </summary>
        public void StopAction()
        {
            _processStatus.OnProgress = false;
            ShangeLampState(false);
        }

        #region IHittable
        public void Hit(ItemBase item, float damageCoeff)
        {
            // Damage is the weapon's DamagePoints times the coefficient; reaching 0 or below
            // removes the bench from the world.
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
            StrengthPoints = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        private void PlaceResult(ItemHolder itemHolder)
        {
            EventBus.Instance.Publish(Topic.OnConvertItemFinished, new ConvertItemMessage(Topic.OnConvertItemFinished,
                ConvertDevice.RepairBench, itemHolder.Item.Names[0], itemHolder.Amount));

            DestinationInventory.Add(itemHolder);
        }

        private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        private void ShangeLampState(bool isEnabled)
        {
            this.LampLight.SetActive(isEnabled);
            // Recolors material index 1 to the on or off color to match the light.
            this.LamplRenderer.materials[1].color = isEnabled == false ? this.SwitchOffLampColor : this.SwitchOnLampColor;
        }
    }
}
