/*
 * Widget for one inventory slot. It draws the item held in its InventorySlot and handles NGUI
 * drag, drop and click events to move, swap and stack items between slots. A drag start spawns an
 * InventoryDraggableItem under the slot and hides the slot's own view; drag deltas move that copy,
 * and drag end destroys it and redraws. The drop target does the work: OnDrop passes the source
 * slot's view to AnotherSlotDropped, which chooses a move inside one inventory or a move from
 * another inventory. Subclasses narrow what a slot accepts by overriding ItemHolder, CanHold and
 * AnotherSlotDropped.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.HUD;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.UI.UiHelpScripts;
using System.Collections.Generic;

using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class InventorySlotViewController : UiBaseWidget
    {
        /// <summary>
        /// Set through SetInventorySlot. The view reads and writes items through this slot rather
        /// than holding them itself.
        /// </summary>
        public InventorySlot InventorySlot { get; protected set; }

        /// <summary>
        /// Reads and writes go straight to the slot's PlacedItem. Overrides can filter what is
        /// assigned.
        /// </summary>
        public virtual ItemHolder ItemHolder
        {
            get { return InventorySlot.PlacedItem; }
            set { InventorySlot.PlacedItem = value; }
        }

        public UILabel ItemAmountLabel;
        public UISprite ItemIcon;
        public UISprite CategoryIcon;

        public GameObject ConditionObject;
        public UISprite ConditionSprite;

        protected GameObject DragObject;
        /// <summary>
        /// Icon height captured at initialization and reapplied on every redraw, so each redraw
        /// sizes the icon from the same starting height.
        /// </summary>
        protected int StartImageHeight;
        /// <summary>
        /// Stored here only to pass on to the item info widget on click.
        /// </summary>
        private bool _isQuickslotsPanel = false;

        protected override void OnInitialize()
        {
            StartImageHeight = ItemIcon.height;

            if (ConditionObject != null)
            {
                ConditionObject.SetActive(false);
            }
        }

        /// <summary>
        /// Does not redraw; UpdateView must follow before the slot contents appear.
        /// </summary>
        public virtual void SetInventorySlot(InventorySlot inventorySlot, bool isQuickslotsPanel = false)
        {
            _isQuickslotsPanel = isQuickslotsPanel;
            InventorySlot = inventorySlot;
        }

        /// <summary>
        /// A base slot accepts any item. AnotherSlotDropped asks the source slot this before a
        /// swap.
        /// </summary>
        public virtual bool CanHold(ItemHolder itemHolder)
        {
            return true;
        }

        /// <summary>
        /// With an item, it shows the icon, a category icon sized to 40 when the item has one, and
        /// the amount only for stackable items. It then sizes the icon and updates the condition
        /// bar. With no item, it clears everything.
        /// </summary>
        public virtual void UpdateView()
        {
            if (ItemHolder != null)
            {
                ItemIcon.enabled = true;
                ItemIcon.spriteName = ItemHolder.Item.Icon;
                
                if (!string.IsNullOrEmpty(ItemHolder.Item.CategoryIcon))
                {
                    CategoryIcon.gameObject.SetActive(true);
                    CategoryIcon.spriteName = ItemHolder.Item.CategoryIcon;
                    GameHelper.SetSpriteSizeByHeight(CategoryIcon, 40, 40);
                }
                else
                {
                    CategoryIcon.gameObject.SetActive(false);
                }

                
                if (ItemHolder.Item.IsStackable)
                {
                    ItemAmountLabel.text = ItemHolder.Amount.ToString();
                }
                else
                {
                    ItemAmountLabel.text = string.Empty;
                }

                GameHelper.SetSpriteSizeByHeight(ItemIcon, StartImageHeight, StartImageHeight);
                UpdateConditionView();
            }
            else
            {
                ClearView();
            }
        }

        /// <summary>
        /// Breakable items use Condition as both the fill and the red-to-green color; for example,
        /// 0.25 gives a mostly red bar filled to a quarter. Fluid cans show fluid amount over can
        /// volume in green, which needs the holder to be a LiquidCanItemHolder. Other items hide
        /// the bar.
        /// </summary>
        private void UpdateConditionView()
        {
            if (ConditionObject != null)
            {
                if (ItemHolder.Item.IsBreakable)
                {
                    ConditionObject.SetActive(true);
                    ConditionSprite.fillAmount = ItemHolder.Condition; 
                    ConditionSprite.color = Color.Lerp(Color.red, Color.green, ItemHolder.Condition);
                }
                else if (ItemHolder.Item is ItemFluidCan)
                {
                    ConditionObject.SetActive(true);
                    var liquidCanHolder = ItemHolder as LiquidCanItemHolder;
                    ConditionSprite.fillAmount = liquidCanHolder.FluidAmount / (ItemHolder.Item as ItemFluidCan).CanVolume;
                    ConditionSprite.color = Color.green;
                }
                else
                {
                    ConditionObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Spawns the drag copy as a child of this slot at its origin with unit scale, filled from
        /// this slot's item.
        /// </summary>
        private void InstantiateDragObject()
        {
            DragObject = GameResourcesManager.AddChildFromReference(gameObject, "InventoryDraggableItem");
            DragObject.transform.localPosition = Vector3.zero;
            DragObject.transform.localScale = Vector3.one;
            var draggableItem = DragObject.GetComponent<InventoryDraggableItem>();
            draggableItem.Init(InventorySlot);
        }

        /// <summary>
        /// Hides the icon, amount, category icon and condition bar but leaves the slot's item
        /// untouched. During a drag this makes the item look lifted out of the slot.
        /// </summary>
        private void ClearView()
        {
            ItemIcon.enabled = false;
            ItemAmountLabel.text = string.Empty;
            if (CategoryIcon.gameObject != null)
            {
                CategoryIcon.gameObject.SetActive(false);
            }
            
            if (ConditionObject != null)
            {
                ConditionObject.SetActive(false);
            }
        }

        /// <summary>
        /// Clears the item info selection first, even for an empty slot. An empty slot starts no
        /// drag.
        /// </summary>
        private void OnDragStart()
        {
            ClearItemInfoData();
            if (ItemHolder == null)
            {
                return;
            }
            InstantiateDragObject();
            ClearView();
        }

        /// <summary>
        /// The delta is scaled by the UI root's pixel size adjustment so the copy moves in UI
        /// units. For example, a delta of 10 with an adjustment of 2 moves the copy 20.
        /// </summary>
        private void OnDrag(Vector2 delta)
        {
            if (ItemHolder == null)
            {
                return;
            }
            var currentDragPosition = DragObject.transform.localPosition;
            var pixelAdjustment = GameManager.DisplayManager.UIRoot.pixelSizeAdjustment;
            currentDragPosition.x += (delta.x * pixelAdjustment);
            currentDragPosition.y += (delta.y * pixelAdjustment);
            DragObject.transform.localPosition = currentDragPosition;
        }

        /// <summary>
        /// Destroys the copy and redraws from the slot's current item, showing whatever the drop
        /// left there.
        /// </summary>
        private void OnDragEnd()
        {
            Destroy(DragObject);
            UpdateView();
        }

        /// <summary>
        /// NGUI calls this on the slot under the pointer, passing the dragged object. Drops from
        /// objects without a slot view, or from empty slots, are ignored.
        /// </summary>
        private void OnDrop(GameObject go)
        {
            var slotViewContr = go.GetComponent<InventorySlotViewController>();
            if (slotViewContr != null && slotViewContr.ItemHolder != null)
            {
                AnotherSlotDropped(slotViewContr);
            }
        }

        /// <summary>
        /// Selects this slot in the item info widget only when it is not already the selected slot.
        /// </summary>
        private void OnClick()
        {
            var itemInfoWidget = GameManager.LevelManager.Player.PlayerUiController.GameScreenView.PlayerPanel
                .SelectedItemInfoWidget;
            if (itemInfoWidget != null && itemInfoWidget.GetCurrentInventorySlot() != InventorySlot)
            {
                itemInfoWidget.SetInventorySlot(InventorySlot, _isQuickslotsPanel);
            }
        }

        /// <summary>
        /// Within the same inventory, items swap or stack directly. From a different inventory, the
        /// move goes through MoveFromAnotherInventory, which may ask how many to move.
        /// </summary>
        protected virtual void AnotherSlotDropped(InventorySlotViewController slotViewContr)
        {
            // A swap would put this slot's item into the source slot, which may refuse it.
            if (ItemHolder != null && !slotViewContr.CanHold(ItemHolder))
            {
                return;
            }

            if (slotViewContr.InventorySlot.BaseInventory == InventorySlot.BaseInventory)
            {
                MoveInsideInventory(slotViewContr);
            }
            else
            {
                MoveFromAnotherInventory(slotViewContr);
            }
        }

        /// <summary>
        /// If this slot holds a stackable item of the same kind, the source stacks into it.
        /// Otherwise the two holders swap (a move into an empty slot is a swap with null), both
        /// slots notify their inventory, and both views redraw.
        /// </summary>
        protected void MoveInsideInventory(InventorySlotViewController slotViewContr)
        {
            if (ItemHolder != null && IsSameStackType(ItemHolder, slotViewContr.ItemHolder))
            {
                StackItems(slotViewContr);
                UpdateView();
                slotViewContr.UpdateView();
            }
            else
            {
                var tempItemHolder = slotViewContr.ItemHolder;
                slotViewContr.ItemHolder = ItemHolder;
                ItemHolder = tempItemHolder;
                slotViewContr.InventorySlot.BaseInventory.NotifyInventoryChanged();
                InventorySlot.BaseInventory.NotifyInventoryChanged();

                slotViewContr.UpdateView();
                UpdateView();
            }
        }

        protected void MoveFromAnotherInventory(InventorySlotViewController slotViewContr)
        {
            // Moving a stack larger than one into an empty slot opens MoveToInventoryPanel with
            // the source and target, so the amount is chosen there. A single item, a matching
            // stack or a different item skips the panel.
            if (slotViewContr.ItemHolder.Amount > 1 && ItemHolder == null)
            {
                var panel = GameManager.DisplayManager.ShowPanelView("MoveToInventoryPanel") as MoveToInventoryPanel;
                panel.SetData(slotViewContr, this);
            }
            else if (ItemHolder != null && IsSameStackType(ItemHolder, slotViewContr.ItemHolder))
            {
                // The loot event fires before stacking, so it reports the source's full amount
                // even when only part of it fits.
                TryFireLootEvent(slotViewContr);
                StackItems(slotViewContr);
                UpdateView();
                slotViewContr.UpdateView();
            }
            else
            {
                TryFireLootEvent(slotViewContr);
                // Swap: this slot takes the source holder, and the source gets this slot's
                // previous holder, which may be null.
                var tempItemHolder = ItemHolder;
                ItemHolder = slotViewContr.ItemHolder;
                slotViewContr.ItemHolder = tempItemHolder;
                slotViewContr.InventorySlot.BaseInventory.NotifyInventoryChanged();
                InventorySlot.BaseInventory.NotifyInventoryChanged();

                slotViewContr.UpdateView();
                UpdateView();
            }
        }

        /// <summary>
        /// Publishes only when this slot's inventory is the player inventory. The message carries
        /// the source item's first name and amount.
        /// </summary>
        private void TryFireLootEvent(InventorySlotViewController slotViewContr)
        {
            if (InventorySlot.BaseInventory.PlayerInventory)
            {
                EventBus.Instance.Publish(Topic.OnLootItem,
                    new LootItemMessage(slotViewContr.ItemHolder.Item.Names[0], slotViewContr.ItemHolder.Amount));
            }
        }

        /// <summary>
        /// Matches when the first holder's item lists the second item's first name and the first
        /// item is stackable. Only the first item's stackability is checked.
        /// </summary>
        public bool IsSameStackType(ItemHolder itemHolder1, ItemHolder itemHolder2)
        {
            return itemHolder1.Item.Names.Contains(itemHolder2.Item.Names[0]) && itemHolder1.Item.IsStackable;
        }

        /// <summary>
        /// Moves the whole source stack when the sum is below MaxInSlot; otherwise it tops this
        /// slot up to MaxInSlot and leaves the rest in the source. With MaxInSlot 20: 5 onto 10
        /// gives 15 and empties the source; 15 onto 10 moves 10, leaving 20 and 5; onto a full 20
        /// nothing moves. A sum equal to MaxInSlot takes the second path: 10 onto 10 moves 10 and
        /// removes the emptied source.
        /// </summary>
        public void StackItems(InventorySlotViewController slotViewContr)
        {
            var movedAmount = slotViewContr.ItemHolder.Amount;
            var targetAmount = ItemHolder.Amount;
            var amountSum = movedAmount + targetAmount;
            if (amountSum < ItemHolder.Item.MaxInSlot)
            {
                ItemHolder.Amount += slotViewContr.ItemHolder.Amount;
                // The emptied source holder is removed from its inventory before its slot is
                // cleared.
                slotViewContr.InventorySlot.BaseInventory.Remove(slotViewContr.ItemHolder);
                slotViewContr.ItemHolder = null;
            }
            else
            {
                var remainder = ItemHolder.Item.MaxInSlot - targetAmount;
                if (remainder != 0)
                {
                    ItemHolder.Amount += remainder;
                    slotViewContr.ItemHolder.Amount -= remainder;
                    if (slotViewContr.ItemHolder.Amount == 0)
                    {
                        slotViewContr.InventorySlot.BaseInventory.Remove(slotViewContr.ItemHolder);
                        slotViewContr.ItemHolder = null;
                    }
                }
                else
                {
                    // Items can't stack
                }
            }
        }

        /// <summary>
        /// Applies the same rule to a chosen amount. It moves movedAmount while the sum stays below
        /// MaxInSlot, otherwise only up to MaxInSlot. For example, with MaxInSlot 20, target 12,
        /// source 8 and movedAmount 5, the sum 17 is below 20, so the target becomes 17 and the
        /// source 3.
        /// </summary>
        public void StackItems(InventorySlotViewController slotViewContr, int movedAmount)
        {
            var targetAmount = ItemHolder.Amount;
            var amountSum = movedAmount + targetAmount;
            if (amountSum < ItemHolder.Item.MaxInSlot)
            {
                ItemHolder.Amount += movedAmount;
                slotViewContr.ItemHolder.Amount -= movedAmount;

                CheckForDelete(slotViewContr);
            }
            else
            {
                var remainder = ItemHolder.Item.MaxInSlot - targetAmount;
                if (remainder != 0)
                {
                    ItemHolder.Amount += remainder;
                    slotViewContr.ItemHolder.Amount -= remainder;

                    CheckForDelete(slotViewContr);
                }
                else
                {
                    // Items can't stack
                }
            }
        }

        /// <summary>
        /// At zero or less, the source holder is removed from its inventory and its slot is
        /// cleared.
        /// </summary>
        private void CheckForDelete(InventorySlotViewController slotViewContr)
        {
            if (slotViewContr.ItemHolder.Amount <= 0)
            {
                slotViewContr.InventorySlot.BaseInventory.Remove(slotViewContr.ItemHolder);
                slotViewContr.ItemHolder = null;
            }
        }

        /// <summary>
        /// Clears the selection in the item info widget, if there is one.
        /// </summary>
        private void ClearItemInfoData()
        {
            var itemInfoWidget = GameManager.LevelManager.Player.PlayerUiController.GameScreenView.PlayerPanel
                .SelectedItemInfoWidget;
            if (itemInfoWidget != null)
            {
                itemInfoWidget.SetInventorySlot(null);
            }
        }
    }
}
