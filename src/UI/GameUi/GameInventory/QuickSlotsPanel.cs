namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// The HUD quick slots; the active slot is the item in the player's hands.
    /// </summary>
    public class QuickSlotsPanel : InventorySlotsPanel
    {
        public bool HasActiveItem()
        {
            throw new System.NotImplementedException();
        }

        public InventorySlotViewController GetFreeSlotView()
        {
            return InventorySlotViewControllers.Find(slotView => slotView.ItemHolder == null);
        }
    }
}
