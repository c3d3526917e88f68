/*
 * Builds one slot view per slot of a bound Inventory inside a UIGrid and keeps those views in step
 * with it. SetInventory moves the OnChange subscription from the previous inventory to the new one
 * and rebuilds all slot views. Either a change event or the inventory's ChangedAndNeedsRefresh
 * flag, checked on each OnUpdate, triggers Refresh. Refresh clears holders whose amount reached
 * zero and redraws every slot view.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.UI.UiBaseControllers;

using System.Collections.Generic;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class InventorySlotsPanel : UiBasePanelView
    {
        public List<InventorySlotViewController> InventorySlotViewControllers;
        public UIGrid SlotsGrid;

        /// <summary>
        /// Taken from the inventory's MaxSlotsAmount; it is the number of slot views InitSlots
        /// creates.
        /// </summary>
        public int SlotsCount { get; protected set; }

        protected Inventory _inventory;

        /// <summary>
        /// Unsubscribes from the old inventory first so it no longer refreshes this panel. The new
        /// inventory must not be null.
        /// </summary>
        public virtual void SetInventory(Inventory inventory)
        {
            if (_inventory != null)
            {
                _inventory.OnChange -= OnInventoryChange;
            }
            _inventory = inventory;
            SlotsCount = _inventory.MaxSlotsAmount;
            InitSlots();
            _inventory.OnChange += OnInventoryChange;
        }

        private void OnInventoryChange()
        {
            Refresh();
        }

        /// <summary>
        /// Destroys the existing views, then instantiates the InventorySlot prefab SlotsCount times
        /// as Slot_0, Slot_1 and so on, binding view i to inventory slot i. The grid is
        /// repositioned once, after all views are added. The views are not drawn here.
        /// </summary>
        protected void InitSlots()
        {
            ClearSlots();
            for (int i = 0; i < SlotsCount; i++)
            {
                var inventorySlotGO = GameResourcesManager.AddChildFromReference(SlotsGrid.gameObject, "InventorySlot");
                inventorySlotGO.name = "Slot_" + i;
                var slotViewController = inventorySlotGO.GetComponent<InventorySlotViewController>();
                InventorySlotViewControllers.Add(slotViewController);
                slotViewController.Initialize(GameManager);
                slotViewController.SetInventorySlot(_inventory.Slots[i]);
            }

            SlotsGrid.Reposition();
        }

        /// <summary>
        /// Creates the list on first use, so InitSlots can add to it even when no list was
        /// assigned.
        /// </summary>
        private void ClearSlots()
        {
            if (InventorySlotViewControllers != null)
            {
                foreach (InventorySlotViewController slotViewController in InventorySlotViewControllers)
                {
                    Destroy(slotViewController.gameObject);
                }
                InventorySlotViewControllers.Clear();
            }
            else
            {
                InventorySlotViewControllers = new List<InventorySlotViewController>();
            }
        }

        public virtual void Refresh()
        {
            if (_inventory == null)
            {
                return;
            }

            for (var i = 0; i < InventorySlotViewControllers.Count; i++)
            {
                // A holder at amount zero is cleared from its slot before the redraw, so the slot
                // shows as empty.
                if (InventorySlotViewControllers[i].ItemHolder != null
                    && InventorySlotViewControllers[i].ItemHolder.Amount == 0)
                    InventorySlotViewControllers[i].ItemHolder = null;
                InventorySlotViewControllers[i].UpdateView();
            }
        }

        public override void OnUpdate(float deltaTime)
        {
            // The flag is reset before refreshing, so one flagged change causes one refresh.
            if (_inventory != null && _inventory.ChangedAndNeedsRefresh)
            {
                _inventory.ChangedAndNeedsRefresh = false;
                Refresh();
            }
        }

        /// <summary>
        /// Returns the first slot view in list order whose item lists itemName among its names, or
        /// null when none does.
        /// </summary>
        public InventorySlotViewController GetSlotViewByItemName(string itemName)
        {
            foreach (var inventorySlotViewController in InventorySlotViewControllers)
            {
                if (inventorySlotViewController.ItemHolder != null && inventorySlotViewController.ItemHolder.Item.Names.Contains(itemName))
                {
                    return inventorySlotViewController;
                }
            }
            return null;
        }

        private void OnDestroy()
        {
            // Drops the OnChange subscription so the inventory stops calling into this destroyed
            // panel.
            if (_inventory != null)
            {
                _inventory.OnChange -= OnInventoryChange;
            }
        }
    }
}
