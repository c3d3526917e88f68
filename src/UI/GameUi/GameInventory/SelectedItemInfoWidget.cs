using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Info of the inventory slot last clicked in the player panel.
    /// </summary>
    public class SelectedItemInfoWidget : UiBaseWidget
    {
        public UISprite ItemIcon;
        public UILabel ItemNameLabel;
        public UILabel ItemTypeLabel;

        private InventorySlot _inventorySlot;

        public InventorySlot GetCurrentInventorySlot()
        {
            return _inventorySlot;
        }

        /// <summary>
        /// Null, or an empty slot, hides the info.
        /// </summary>
        public void SetInventorySlot(InventorySlot inventorySlot, bool isQuickslotsPanel = false)
        {
            _inventorySlot = inventorySlot;
            if (inventorySlot == null || inventorySlot.PlacedItem == null)
            {
                Disable();
                return;
            }

            var item = inventorySlot.PlacedItem.Item;
            ItemIcon.spriteName = item.Icon;
            ItemNameLabel.text = Localization.Get(item.LocalizedName);
            ItemTypeLabel.text = Localization.Get(item.LocalizedType);
            Enable();
        }
    }
}
