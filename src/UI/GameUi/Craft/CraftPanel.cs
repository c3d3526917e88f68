/*
 * Builds and runs the crafting panel. At initialization it gathers the default blueprints from the
 * common parameters and the player's learned blueprints, spawns one CraftSlot child per recipe in
 * the grid, and wires up the category buttons, the inventory button and the close button. Category
 * buttons filter which slots are visible, and clicking a slot marks it selected and shows it in
 * the description view. Showing the panel locks player movement and switches the screen mode;
 * closing restores both. Learned recipes are also kept in LearnedItemsOnly so they can be saved by
 * name and restored from a save model.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Craft
{
    public class CraftPanel : UiBasePanelView
    {
        public CraftDescriptionView CraftDescriptionView;
        public UIScrollView ScrollView;
        public UIGrid Grid;

        public GameObject CraftCategoryButtonsRoot;

        public GameObject OpenInventoryButton;
        public GameObject CloseButton;

        public Color CategoryActiveColor;
        public Color CategoryInactiveColor;

        private PlayerViewController _playerVC;

        private CraftCategory _currentCategory;
        /// <summary>
        /// Category buttons in the order GetComponentsInChildren found them. Index 0 is the
        /// category selected on open and after AddItem, so at least one button must exist.
        /// </summary>
        private readonly List<CraftCategoryController> _buttonsList = new List<CraftCategoryController>();
        /// <summary>
        /// Every recipe the panel knows, default and learned. AddItem checks new items against this
        /// list by first name.
        /// </summary>
        private readonly List<ItemBase> _items = new List<ItemBase>();
        /// <summary>
        /// One slot per recipe, keyed by the ItemBase instance. SelectCategory toggles these slots,
        /// and OnCraftSlotClicked matches against these keys by reference.
        /// </summary>
        private readonly Dictionary<ItemBase, CraftSlotController> _itemSlots = new Dictionary<ItemBase, CraftSlotController>();
        /// <summary>
        /// Only the recipes the player learned, not the defaults. GetLearnedItems writes out this
        /// list.
        /// </summary>
        public List<ItemBase> LearnedItemsOnly = new List<ItemBase>();

        public float CraftTimeCoeff { get; private set; }

        public float CraftPriceCoeff { get; private set; }

        protected override void OnInitialize()
        {
            // Buttons must be collected before the SelectCategory call below, which reads
            // _buttonsList[0].
            InitButtons();

            _playerVC = GameManager.LevelManager.Player;

            // Defaults load before learned recipes, so they come first in _items and in the grid.
            LoadDefaultBlueprints();
            LoadLearnedBlueprints();

            foreach (var item in _items)
            {
                var itemGo = GameResourcesManager.AddChildFromReference(Grid.gameObject, "CraftSlot");
                _itemSlots[item] = itemGo.GetComponent<CraftSlotController>();
                _itemSlots[item].Init(item, GameManager);

                // Each slot gets the panel's scroll view, so dragging on a slot scrolls the list.
                var itemDragScrollView = itemGo.GetComponent<UIDragScrollView>();
                itemDragScrollView.scrollView = ScrollView;
            }

            // Hides every slot outside the first category and lays out the grid before the panel
            // is first hidden.
            SelectCategory(_buttonsList[0].gameObject);

            CraftDescriptionView.Initialize(GameManager);

            UIEventListener.Get(OpenInventoryButton).onClick += OpenInventoryButtonClicked;
            UIEventListener.Get(CloseButton).onClick += CloseButtonClicked;

            // The panel starts hidden; OnShow does the per-opening setup each time it opens.
            Hide();
        }

        protected override void OnShow()
        {
            // Opening puts the game screen into inventory mode and freezes movement;
            // CloseButtonClicked undoes both.
            Player.PlayerUiController.GameScreenView.SetScreenModeIfItsNotEqualsCurrent("HUD_Inventory");
            Player.PlayerMovementController.Locked = true;

            CraftDescriptionView.UpdateView();

            // Each opening returns to the first category, discarding any earlier choice.
            if (_buttonsList != null && _buttonsList.Count > 0)
            {
                SelectCategory(_buttonsList[0].gameObject);
            }

            EventBus.Instance.Publish(Topic.OnOpenCraftPanel, new EmptyMessage(Topic.OnOpenCraftPanel));
        }

        private void SelectCategory(GameObject go)
        {
            // The clicked button is selected and announced on the event bus, and all others are
            // deselected. A go that matches no button, such as the null passed from
            // AddLearnedItems, deselects all of them and leaves _currentCategory unchanged.
            foreach (var category in _buttonsList)
            {
                if (category.gameObject == go)
                {
                    category.Select(true);
                    _currentCategory = category.Category;
                    EventBus.Instance.Publish(Topic.OnSelectCraftCategoty, new SelectCraftCategoryMessage(_currentCategory));
                }
                else
                {
                    category.Select(false);
                }
            }

            // Slots stay in the grid and are only toggled; only those of the current category
            // remain active.
            foreach (var pair in _itemSlots)
            {
                pair.Value.gameObject.SetActive(pair.Key.CraftCategory == _currentCategory);
            }

            // The grid lays out again after the visibility changes, and the scroll view returns to
            // its start.
            Grid.Reposition();
            ScrollView.ResetPosition();
        }

        private void LoadDefaultBlueprints()
        {
            var commonVars = GameManager.DataManager.CommonParameters;
            // Each default blueprint name is resolved through the item pool.
            foreach (var itemName in commonVars.DefaultBlueprints)
            {
                _items.Add(FactoryManager.ItemBasePool.GetItem(itemName));
            }
        }

        private void LoadLearnedBlueprints()
        {
            // Learned blueprints go into both lists: _items for display and LearnedItemsOnly for
            // saving.
            var items = GameManager.LevelManager.Player.PlayerStatsController.BlueprintsData.LearnedBlueprints;
            foreach (var item in items)
            {
                var craftItem = FactoryManager.ItemBasePool.GetItem(item);
                LearnedItemsOnly.Add(craftItem);
                _items.Add(craftItem);
            }
        }

        private void OpenInventoryButtonClicked(GameObject go)
        {
            // Closing first restores the previous screen mode, unlocks movement and announces the
            // close, then the inventory opens on top.
            CloseButtonClicked(null);

            _playerVC.PlayerUiController.GameScreenView.PlayerPanel.Show();
        }

        private void CloseButtonClicked(GameObject go)
        {
            _playerVC.PlayerUiController.GameScreenView.SwitchToPreviousScreenMode();
            _playerVC.PlayerMovementController.Locked = false;
            EventBus.Instance.Publish(Topic.OnCloseCraftPanel, new EmptyMessage(Topic.OnCloseCraftPanel));

            Hide();
        }

        public bool AddLearnedItem(ItemBase item)
        {
            // An item counts as already learned when any learned item's Names contains the new
            // item's first name; in that case nothing changes and false is returned.
            foreach (var learnedItem in LearnedItemsOnly)
            {
                if (learnedItem.Names.Contains(item.Names[0]))
                {
                    return false;
                }
            }

            // If AddItem then finds the name among the known recipes, it adds no slot, yet the
            // item stays in LearnedItemsOnly and true is returned.
            LearnedItemsOnly.Add(item);
            AddItem(item);

            return true;
        }

        public bool AddItem(ItemBase item)
        {
            // The same first-name test runs against all known recipes, so this path gives a recipe
            // at most one slot.
            foreach (var knownItem in _items)
            {
                if (knownItem.Names.Contains(item.Names[0]))
                {
                    return false;
                }
            }

            _items.Add(item);

            var itemGo = GameResourcesManager.AddChildFromReference(Grid.gameObject, "CraftSlot");
            _itemSlots[item] = itemGo.GetComponent<CraftSlotController>();
            _itemSlots[item].Init(item, GameManager);

            var itemDragScrollView = itemGo.GetComponent<UIDragScrollView>();
            itemDragScrollView.scrollView = ScrollView;
            Grid.Reposition();
            ScrollView.ResetPosition();

            // Adding a recipe returns the panel to the first category.
            SelectCategory(_buttonsList[0].gameObject);

            return true;
        }

        public void AddLearnedItems(ListItemBaseSaveModel inputList)
        {
            // The loaded list replaces the learned set rather than merging with it, while _items
            // is only ever added to.
            LearnedItemsOnly = new List<ItemBase>();

            foreach (var itemBaseSaveModel in inputList.Items)
            {
                var item = FactoryManager.ItemBasePool.GetItem(itemBaseSaveModel.ItemName);
                // Names the item pool cannot resolve are skipped.
                if (item != null)
                {
                    // A recipe the panel already shows keeps its one entry.
                    if (!_items.Contains(item))
                    {
                        _items.Add(item);
                    }
                    LearnedItemsOnly.Add(item);
                }
            }

            // Slots are made only for the loaded items that have none yet; existing slots are
            // kept.
            foreach (var learnedItem in LearnedItemsOnly)
            {
                if (_itemSlots.ContainsKey(learnedItem))
                {
                    continue;
                }
                var itemGo = GameResourcesManager.AddChildFromReference(Grid.gameObject, "CraftSlot");
                _itemSlots[learnedItem] = itemGo.GetComponent<CraftSlotController>();
                _itemSlots[learnedItem].Init(learnedItem, GameManager);

                var itemDragScrollView = itemGo.GetComponent<UIDragScrollView>();
                itemDragScrollView.scrollView = ScrollView;
            }

            // Null matches no button, so every category button is deselected and no selection
            // event is published. Slots are then filtered by the category that was current before
            // loading.
            SelectCategory(null);

            Grid.Reposition();
            ScrollView.ResetPosition();
        }

        public void OnCraftSlotClicked(ItemBase item)
        {
            // Matching is by reference. The clicked slot is highlighted, shown in the description
            // view and announced by its first name, and every other slot is cleared. An item with
            // no slot leaves all slots unselected and the description unchanged.
            foreach (var pair in _itemSlots)
            {
                if (pair.Key == item)
                {
                    pair.Value.Selected(true);
                    CraftDescriptionView.SetItem(item);
                    EventBus.Instance.Publish(Topic.OnSelectCraftItem, new SelectCraftItem(item.Names[0]));
                }
                else
                {
                    pair.Value.Selected(false);
                }
            }
        }

        public void InitButtons()
        {
            // Unity returns only active components here, in hierarchy order, and that order
            // decides the default category.
            var categoryButtons = CraftCategoryButtonsRoot.GetComponentsInChildren<CraftCategoryController>();
            foreach (var categoryButton in categoryButtons)
            {
                categoryButton.Initialize(this);
                _buttonsList.Add(categoryButton);
                // A button click passes the button's GameObject to SelectCategory, which matches
                // it against _buttonsList.
                UIEventListener.Get(categoryButton.gameObject).onClick += SelectCategory;
            }
        }

        public ListItemBaseSaveModel GetLearnedItems()
        {
            var itemsName = new List<string>();
            foreach (var item in LearnedItemsOnly)
            {
                // Only the first name of each learned recipe is saved; AddLearnedItems resolves
                // each saved ItemName back through the item pool.
                itemsName.Add(item.Names[0]);
            }

            return new ListItemBaseSaveModel(itemsName);
        }

        public void UpdatePanel()
        {
            ScrollView.ResetPosition();
            Grid.Reposition();
        }
    }
}
