/*
 * Wraps one inventory position: PlacedItem is null when the slot is empty, and BaseInventory
 * points back to the owning Inventory. Slots convert to and from InventorySlotSaveModel, with a
 * null PlacedItem standing for an empty slot in both directions.
 */
using Assets.Scripts.Controllers.World.Base;
using static Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Controllers.InventoryData
{
    /// <summary>
    /// Содержит ItemHolder
    /// </summary>
    public class InventorySlot
    {
        /// <summary>
        /// Inventory reads and replaces this field directly; null means the slot is empty.
        /// </summary>
        public ItemHolder PlacedItem;
        public Inventory BaseInventory { get; protected set; }

        public InventorySlot(Inventory baseInventory)
        {
            BaseInventory = baseInventory;
        }

        /// <summary>
        /// Восстановление слота с помощью сохранения.
        /// </summary>
        public InventorySlot(InventorySlotSaveModel saveModel, Inventory baseInventory)
        {
            BaseInventory = baseInventory;
            // An empty saved slot leaves PlacedItem null; otherwise the factory rebuilds the
            // holder from its saved model.
            if (saveModel.PlacedItem != null)
            {
                PlacedItem = ItemHolderFactory.GetItem(saveModel.PlacedItem);
            }
        }

        public InventorySlotSaveModel GetModel()
        {
            var result = new InventorySlotSaveModel();
            if (PlacedItem == null)
            {
                result.PlacedItem = null;
            }
            else
            {
                result.PlacedItem = PlacedItem.GetModel();
            }

            return result;
        }
    }
}
