namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of the player's bag, quick slots and equipment.
    /// </summary>
    public class PlayerInventorySaveModel
    {
        public InventorySaveModel BagInventorySaveModel;
        public InventorySaveModel QuickSlotsInventorySaveModel;
        public InventorySaveModel EquipmentInventorySaveModel;
    }
}
