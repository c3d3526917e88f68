/*
 * Chooses which item controller is active for the player's hands and passes input to it.
 * Initialize builds each item controller as a component on a child ItemControllers object, bound
 * to one of the hands rigs. A quick-slot click goes through CanSelectItem and UseItem, which
 * either spends a consumable or blueprint or switches to the matching controller and hands it the
 * item. Click handlers go straight to the current controller, and Update runs its ManualUpdate.
 * SetCurrentItemController records the outgoing controller and item, so BackToPreviousItem can
 * step back once. PlayerRespawnController also lives here and moves the player to a respawn point
 * with a 120-second cooldown.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.SpecialItems;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems
{
    public class PlayerEquipmentController : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Hands rigs assigned outside this code; each must be set before Initialize, which calls
        /// Initialize on all seven.
        /// </summary>
        public BaseHandsController NoHands;
        public BaseHandsController EmptyHands;
        public BaseHandsController MeleeHands;
        public BaseHandsController PistolHands;
        public BaseHandsController RifleHands;
        public BaseHandsController BowHands;
        public BaseHandsController RodHands;

        private GameObject _itemControllersCarrier;
        private BaseItemController _emptyItemController;
        private BaseItemController _meleeItemController;
        private BaseItemController _pistolItemController;
        private BaseItemController _rifleItemController;
        private BaseItemController _bowItemController;
        private BaseItemController _rodItemController;
        private BaseItemController _groundplacedItemController;
        private BaseItemController _farmingItemController;
        private BaseItemController _constructionItemController;
        private BaseItemController _constructionPlanItemController;
        private BaseItemController _carItemController;
        private BaseItemController _grabItemController;
        /// <summary>
        /// Null until the first switch, and the input methods dereference it, so a controller must
        /// be set (for example through SetEmptyHands) before input arrives.
        /// </summary>
        private BaseItemController _currentItemController;
        /// <summary>
        /// Together with _prevSelectedItem, this is the single step of history used by
        /// BackToPreviousItem; every switch overwrites it.
        /// </summary>
        private BaseItemController _previousItemController;
        private ItemHolder _prevSelectedItem;
        private GameManager _gameManager;
        private PlayerViewController _player;

        #endregion

        #region GameManager

        public Action<ItemFirearm, int, int, ItemAmmo> OnAmmoChange;
        public SelectedItemState State { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Must run before any other call: it fetches the player used by CanSelectItem and the
        /// consumable code, and it creates the item controllers.
        /// </summary>
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = _gameManager.LevelManager.Player;

            State = SelectedItemState.None;

            InitializeItemControllers();
        }

        private void InitializeItemControllers()
        {
            _itemControllersCarrier = new GameObject("ItemControllers");
            _itemControllersCarrier.transform.parent = transform;
            _itemControllersCarrier.transform.localPosition = Vector3.zero;
            _itemControllersCarrier.transform.localScale = Vector3.one;


            NoHands.Initialize();
            EmptyHands.Initialize();
            MeleeHands.Initialize();
            PistolHands.Initialize();
            RifleHands.Initialize();
            BowHands.Initialize();
            RodHands.Initialize();

            _emptyItemController = _itemControllersCarrier.AddComponent<EmptyItemController>();
            _emptyItemController.Initialize(_gameManager, EmptyHands);

            _meleeItemController = _itemControllersCarrier.AddComponent<MeleeItemController>();
            _meleeItemController.Initialize(_gameManager, MeleeHands);

            _pistolItemController = _itemControllersCarrier.AddComponent<PistolItemController>();
            _pistolItemController.Initialize(_gameManager, PistolHands);

            _rifleItemController = _itemControllersCarrier.AddComponent<RifleItemController>();
            _rifleItemController.Initialize(_gameManager, RifleHands);

            // Ground-placed, farming, construction, construction plan and grab controllers all
            // share the EmptyHands rig, while the car controller uses NoHands.
            _groundplacedItemController = _itemControllersCarrier.AddComponent<GroundplacedItemController>();
            _groundplacedItemController.Initialize(_gameManager, EmptyHands);

            _farmingItemController = _itemControllersCarrier.AddComponent<FarmingItemController>();
            _farmingItemController.Initialize(_gameManager, EmptyHands);

            _constructionItemController = _itemControllersCarrier.AddComponent<ConstructionItemController>();
            _constructionItemController.Initialize(_gameManager, EmptyHands);

            _constructionPlanItemController = _itemControllersCarrier.AddComponent<ConstructionPlanItemController>();
            _constructionPlanItemController.Initialize(_gameManager, EmptyHands);

            _carItemController = _itemControllersCarrier.AddComponent<CarItemController>();
            _carItemController.Initialize(_gameManager, NoHands);

            _bowItemController = _itemControllersCarrier.AddComponent<BowItemController>();
            _bowItemController.Initialize(_gameManager, BowHands);

            _rodItemController = _itemControllersCarrier.AddComponent<RodItemController>();
            _rodItemController.Initialize(_gameManager, RodHands);

            _grabItemController = _itemControllersCarrier.AddComponent<GrabItemController>();
            _grabItemController.Initialize(_gameManager, EmptyHands);
        }

        /// <summary>
        /// Rejects breakable items at condition 0.05 or below, and under water allows only items
        /// marked IsUsedUnderwater; for example, a breakable item at 0.04 is refused anywhere.
        /// </summary>
        private bool CanSelectItem(ItemHolder itemHolder)
        {
            if (itemHolder.Item.IsBreakable && itemHolder.Condition <= 0.05)
            {
                return false;
            }

            if (_player.PlayerStatsController.IsUnderWater)
            {
                if (itemHolder.Item.IsUsedUnderwater == true)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        public void OnQuickSlotClicked(ItemHolder itemHolder)
        {
            if (itemHolder == null || itemHolder.Item == null)
            {
                SetEmptyHands();
            }
            else if (CanSelectItem(itemHolder))
            {
                UseItem(itemHolder);

                // The event is published whenever CanSelectItem passed, whether UseItem switched
                // controllers, spent a consumable or ignored an item that was already held.
                if (itemHolder != null && itemHolder.Item != null)
                {
                    EventBus.Instance.Publish(Topic.OnUseItemFromQuickSlot,
                        new UseItemFromQuickSlotMessage(itemHolder.Item.Names[0]));
                }
            }
        }

        public bool UseConsumableItem(ItemHolder itemHolder)
        {
            // Nothing happens when the stack is already at 0; UseItem then falls through to the
            // hand-selection path.
            if (itemHolder.Item.IsConsumable && itemHolder.Amount > 0)
            {
                ItemConsumable item = itemHolder.Item as ItemConsumable;

                _player.PlayerStatsController.ItemUsed(item);

                itemHolder.Amount -= 1;

                // Each LeaveAfterUse entry holds an item key and an amount and is created at
                // condition 1; anything the inventory refuses is dropped into the world through
                // the drop place.
                if (item.LeaveAfterUse != null)
                {
                    foreach (KeyValuePair<string, int> leaveItem in item.LeaveAfterUse)
                    {
                        ItemHolder newItem = FactoryManager.ItemHolderFactory.GetItem(leaveItem.Key, leaveItem.Value, 1f);

                        if (!_player.InventoryController.PlayerInventory.AddItem(newItem))
                        {
                            _player.PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObject(newItem, Vector3.zero);
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false after a consumable or blueprint has been used, so those never change the
        /// hands; a consumable with amount 0 falls through and is treated like any other item.
        /// </summary>
        private bool UseItem(ItemHolder itemHolder)
        {
            if (itemHolder.Item.IsConsumable)
            {
                if (UseConsumableItem(itemHolder) == true)
                {
                    return false;
                }
            }
            else if (itemHolder.Item is ItemBlueprint)
            {
                if (UseBlueprint(itemHolder) == true)
                {
                    return false;
                }
            }

            // Clicking the item that is already held does nothing more; this reads the current
            // controller, so one must already be set.
            if (itemHolder == _currentItemController.SelectedItem)
            {
                return false;
            }

            if (itemHolder.Item is ItemHandy)
            {
                ItemHandy itemHandy = itemHolder.Item as ItemHandy;

                // Handy items with no in-hand prefab fall through to return false without
                // switching controllers.
                if (!string.IsNullOrEmpty(itemHandy.InHandPrefab))
                {
                    // These checks are separate ifs, not else-ifs: an item that matches more than
                    // one type switches once per match and ends on the last. A firearm of another
                    // category, or a handy type not listed here, still returns true with the hands
                    // unchanged.
                    if (itemHandy is ItemFirearm)
                    {
                        ItemFirearm itemFirearm = itemHandy as ItemFirearm;

                        if (itemFirearm.Category == WeaponCategory.Pistol)
                        {
                            SetCurrentItemController(_pistolItemController);
                            _currentItemController.ItemWasSelected(itemHolder);
                        }
                        if (itemFirearm.Category == WeaponCategory.Rifle)
                        {
                            SetCurrentItemController(_rifleItemController);
                            _currentItemController.ItemWasSelected(itemHolder);
                        }
                    }

                    if (itemHandy is ItemTool)
                    {
                        SetCurrentItemController(_meleeItemController);
                        _currentItemController.ItemWasSelected(itemHolder);
                    }

                    if (itemHandy is ItemTorch)
                    {
                        SetCurrentItemController(_meleeItemController);
                        _currentItemController.ItemWasSelected(itemHolder);
                    }

                    if (itemHandy is ItemBow)
                    {
                        SetCurrentItemController(_bowItemController);
                        _currentItemController.ItemWasSelected(itemHolder);
                    }

                    if (itemHandy is ItemFishingRod)
                    {
                        SetCurrentItemController(_rodItemController);
                        _currentItemController.ItemWasSelected(itemHolder);
                    }

                    return true;
                }
            }
            else
            {
                if (itemHolder.Item is ItemGroundPlaced)
                {
                    // Farming is tested first because it is also an ItemGroundPlaced and needs its
                    // own controller.
                    if (itemHolder.Item is ItemFarming)
                    {
                        SetCurrentItemController(_farmingItemController);
                        _currentItemController.ItemWasSelected(itemHolder);

                        return true;
                    }
                    else
                    {
                        SetCurrentItemController(_groundplacedItemController);
                        _currentItemController.ItemWasSelected(itemHolder);

                        return true;
                    }
                }
                else if (itemHolder.Item is ItemConstruction)
                {
                    SetCurrentItemController(_constructionItemController);
                    _currentItemController.ItemWasSelected(itemHolder);

                    return true;
                }
                else if (itemHolder.Item is ItemConstructionCustom)
                {
                    SetCurrentItemController(_constructionItemController);
                    _currentItemController.ItemWasSelected(itemHolder);

                    return true;
                }
                else if (itemHolder.Item is ItemConstructionPlan)
                {
                    // Construction plans switch controllers like the others but, unlike them, fall
                    // through to return false.
                    SetCurrentItemController(_constructionPlanItemController);
                    _currentItemController.ItemWasSelected(itemHolder);
                }
            }

            return false;
        }

        private bool UseBlueprint(ItemHolder itemHolder)
        {
            if (itemHolder.Item is ItemBlueprint)
            {
                ItemBlueprint itemBlueprint = itemHolder.Item as ItemBlueprint;

                if (_player.PlayerUiController.GameScreenView.CraftPanel.AddLearnedItem(
                    FactoryManager.ItemBasePool.GetItem(itemBlueprint.Item)))
                {
                    // A blueprint is spent only when the craft panel accepts the learned item; if
                    // it refuses, the blueprint stays, but the click still counts as handled
                    // because true is returned either way.
                    itemHolder.Amount -= 1;

                    _player.PlayerStatsController.BlueprintsData.AddLearnedBlueprint(itemBlueprint.Item);
                }

                return true;
            }

            return false;
        }

        public void UpdateItem()
        {
            // Drops to empty hands when the quick slots no longer report an active item but a
            // controller still holds one.
            if (!_player.PlayerUiController.GameScreenView.QuickSlotsPanel.HasActiveItem() &&
                _currentItemController.SelectedItem != null)
            {
                SetEmptyHands();
            }
        }

        public void AttackClicked()
        {
            _currentItemController.AttackClicked();
        }

        public void ReloadClicked()
        {
            _currentItemController.ReloadClicked();
        }

        public void PlusClicked()
        {
            _currentItemController.PlusClicked();
        }

        public void MinusClicked()
        {
            _currentItemController.MinusClicked();
        }

        public void RotateClicked()
        {
            _currentItemController.RotateClicked();
        }

        public void GridClicked(bool state)
        {
            _currentItemController.GridClicked(state);
        }

        public void ShowItemMenuClicked()
        {
            _currentItemController.ShowItemMenuClicked();
        }

        public void ReloadFinished()
        {
            _currentItemController.ReloadFinished();
        }

        public BaseItemController GetCurrentItemController()
        {
            return _currentItemController;
        }

        private void SetCurrentItemController(BaseItemController itemController)
        {
            if (_currentItemController != null)
            {
                // The outgoing item and controller are saved before it is disabled, so the next
                // switch overwrites them and only one step back is kept. Switching to the same
                // controller also records and disables it first.
                _prevSelectedItem = _currentItemController.SelectedItem;
                _previousItemController = _currentItemController;

                _currentItemController.DisableController();
            }

            _currentItemController = itemController;

            // Only the empty controller is given its null item here; for every other target, the
            // caller invokes ItemWasSelected right after this returns.
            if (_currentItemController == _emptyItemController)
            {
                _emptyItemController.ItemWasSelected(null);
            }
        }

        public void SetCarHands()
        {
            SetCurrentItemController(_carItemController);
            _carItemController.ItemWasSelected(null);
        }

        public void UnderwaterOn()
        {
            if (_currentItemController.SelectedItem != null &&
                _currentItemController.SelectedItem.Item.IsUsedUnderwater == false)
            {
                SetEmptyHands();
            }
        }

        public void SetEmptyHands()
        {
            SetCurrentItemController(_emptyItemController);
        }

        public void DisableCurrentController()
        {
            _currentItemController.DisableController();
        }

        public void EnableCurrentController()
        {
            _currentItemController.EnableController();
        }

        public void BackToPreviousItem()
        {
            // Read before the switch, because SetCurrentItemController overwrites
            // _prevSelectedItem with the item being left.
            ItemHolder item = _prevSelectedItem;

            SetCurrentItemController(_previousItemController);
            _currentItemController.ItemWasSelected(item);
        }

        private void Update()
        {
            // Item controllers get per-frame updates only while the player camera is enabled, so a
            // torch's burn in MeleeItemController pauses when it is not.
            if (_currentItemController != null && _player.PlayerCameraFxController.PlayerCamera.enabled)
            {
                _currentItemController.ManualUpdate(Time.deltaTime);
            }
        }

        public void GrabItem(GameObject grabGameObject)
        {
            SetCurrentItemController(_grabItemController);
            _grabItemController.ItemWasSelected(null);

            (_grabItemController as GrabItemController).SetGrabbedItem(grabGameObject.transform);
        }

        public bool StopGrabItem()
        {
            if (_currentItemController is GrabItemController)
            {
                // Ending a grab is done through the grab controller's attack; the return value
                // tells the caller whether a grab was active.
                _currentItemController.AttackClicked();

                return true;
            }

            return false;
        }
        #endregion
    }

    /// <summary>
    /// Moves the player to the RespawnPosition object, or to a fixed local position when none
    /// exists, with a 120-second cooldown between respawns.
    /// </summary>
    public class PlayerRespawnController : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Starts at DateTime's default, the minimum value, so the first respawn is never blocked
        /// by the cooldown.
        /// </summary>
        private DateTime _lastRespawnTime;
        private GameObject _respawnPosition;
        private PlayerViewController _player;

        #endregion

        #region Methods

        public void Initialize(GameManager gameManager)
        {
            _player = gameManager.LevelManager.Player;

            // Looked up once by name; if no such object exists at Initialize, Respawn uses the
            // fixed fallback position.
            _respawnPosition = GameObject.Find("RespawnPosition");
        }

        public void Respawn()
        {

            TimeSpan timeFromLastRespawn = DateTime.Now.Subtract(_lastRespawnTime);

            if (timeFromLastRespawn.TotalSeconds > 120)
            {
                _lastRespawnTime = DateTime.Now;

                if (_player.WorldInteractionController.CarController != null)
                {
                    _player.WorldInteractionController.ExitCar();
                }

                if (_respawnPosition != null)
                {
                    _player.CachedTransform.position = _respawnPosition.transform.position;
                }
                else
                {
                    _player.CachedTransform.localPosition = new Vector3(940, 16, 860);
                }
            }
            else
            {
                // The remaining wait is rounded up: 30.2 seconds after the last respawn shows 90,
                // since 120 - 30.2 = 89.8.
                string log = string.Format(Localization.Get("respawn_time_info"), Mathf.CeilToInt((float)(120 - timeFromLastRespawn.TotalSeconds)));
                _player.PlayerUiController.ShowLogText(log);
            }
        }

        #endregion
    }
}
