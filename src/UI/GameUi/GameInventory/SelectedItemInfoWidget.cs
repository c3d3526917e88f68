using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Info of the inventory slot last clicked in the player panel.
    /// </summary>
    public class SelectedItemInfoWidget : UiBaseWidget
    {
        private InventorySlot _inventorySlot;

        public InventorySlot GetCurrentInventorySlot()
        {
            return _inventorySlot;
        }

        public void SetInventorySlot(InventorySlot inventorySlot, bool isQuickslotsPanel = false)
        {
            throw new System.NotImplementedException();
        }
    }
}
