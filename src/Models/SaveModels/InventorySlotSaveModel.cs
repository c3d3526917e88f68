/*
 * Save model of one inventory slot; it holds the saved item, or null when the slot is empty.
 */
namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of one slot; PlacedItem is null for an empty slot.
    /// </summary>
    public class InventorySlotSaveModel
    {
        public ItemHolderSaveModel PlacedItem;

        public InventorySlotSaveModel()
        {
        }

        public InventorySlotSaveModel(JSONObject jsonObject)
        {
            var placedItem = jsonObject["PlacedItem"];
            // A missing key and a JSON null both leave PlacedItem null, so both load as an empty
            // slot.
            if (placedItem != null && !placedItem.IsNull)
            {
                PlacedItem = new ItemHolderSaveModel(placedItem);
            }
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            // An empty slot passes null, which the constructor above reads back as an empty slot.
            json.AddField("PlacedItem", PlacedItem != null ? PlacedItem.GetSerializedJson() : null);
            return json;
        }
    }
}
