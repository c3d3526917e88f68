/*
 * Slot panel for the quick-slot bar. Clicking a slot makes it the active slot and hands its holder
 * to the player, which is null for an empty slot. The panel can also tell whether the active slot
 * holds an item and find the first empty slot.
 */
using Assets.Scripts.Controllers.InventoryData;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// The HUD quick slots; the active slot is the item in the player's hands.
    /// </summary>
    public class QuickSlotsPanel : InventorySlotsPanel
    {
        private InventorySlotViewController _activeSlotView;

        public override void SetInventory(Inventory inventory)
        {
            base.SetInventory(inventory);
            // Runs after base.SetInventory. Each slot view is re-bound to its own slot with the
            // flag true and given a click handler.
            foreach (var slotView in InventorySlotViewControllers)
            {
                slotView.SetInventorySlot(slotView.InventorySlot, true);
                UIEventListener.Get(slotView.gameObject).onClick += SlotClicked;
            }
        }

        /// <summary>
        /// An empty slot empties the hands.
        /// </summary>
        private void SlotClicked(GameObject go)
        {
            _activeSlotView = go.GetComponent<InventorySlotViewController>();
            Player.UseItem(_activeSlotView.ItemHolder);
            Refresh();
        }

        public bool HasActiveItem()
        {
            // False before any slot has been clicked, or when the clicked slot has since been
            // emptied.
            return _activeSlotView != null && _activeSlotView.ItemHolder != null;
        }

        public InventorySlotViewController GetFreeSlotView()
        {
            // Find returns null when every slot holds an item.
            return InventorySlotViewControllers.Find(slotView => slotView.ItemHolder == null);
        }
    }
}
