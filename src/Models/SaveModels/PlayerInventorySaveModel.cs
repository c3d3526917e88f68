/*
 * Groups the player's three inventories (bag, quick slots and equipment) and saves each under its
 * own key through InventorySaveModel. The JSON constructor expects all three keys, and
 * GetSerializedJson needs all three set. The empty constructor leaves them null, so a caller
 * building a new save must assign each one before serializing.
 */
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

        public PlayerInventorySaveModel()
        {
        }

        public PlayerInventorySaveModel(JSONObject jsonObject)
        {
            // Each part is read with the plain indexer, not MyJsonHelper, so no default is
            // supplied for a missing key.
            BagInventorySaveModel = new InventorySaveModel(jsonObject["BagInventorySaveModel"]);
            QuickSlotsInventorySaveModel = new InventorySaveModel(jsonObject["QuickSlotsInventorySaveModel"]);
            EquipmentInventorySaveModel = new InventorySaveModel(jsonObject["EquipmentInventorySaveModel"]);
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("BagInventorySaveModel", BagInventorySaveModel.GetSerializedJson());
            json.AddField("QuickSlotsInventorySaveModel", QuickSlotsInventorySaveModel.GetSerializedJson());
            json.AddField("EquipmentInventorySaveModel", EquipmentInventorySaveModel.GetSerializedJson());
            return json;
        }
    }
}
