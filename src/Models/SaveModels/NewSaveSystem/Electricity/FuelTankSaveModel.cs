/*
 * Saves a fuel tank's fuel amount, control unit id and optional inventory list as one JSON object.
 * The constructor sets the type tag that the factory uses. Serialize and Deserialize mirror each
 * other field for field.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    /// <summary>
    /// Save model of a fuel tank: its fuel cells, control unit ("none" if unlinked) and
    /// inventories (may be null).
    /// </summary>
    public class FuelTankSaveModel : BaseSceneSaveModel
    {
        public float CurrentFuelAmount;
        public string EcuId;
        public InventoryBaseListSaveModel InventorySaveModel;

        public FuelTankSaveModel()
        {
            SaveModelType = SaveModelType.FuelTank;
        }

        public override JSONObject Serialize()
        {
            var json = new JSONObject();
            json.AddField("CurrentFuelAmount", CurrentFuelAmount);
            json.AddField("EcuId", EcuId);
            // The inventory key is left out when there is no inventory. Deserialize builds one
            // only when the key exists, so a null inventory loads back as null on a newly made
            // model.
            if (InventorySaveModel != null)
            {
                json.AddField("InventorySaveModel", InventorySaveModel.GetSerializedJson());
            }
            return json;
        }

        public override void Deserialize(JSONObject json)
        {
            CurrentFuelAmount = MyJsonHelper.GetFloatField(json, "CurrentFuelAmount");
            EcuId = MyJsonHelper.GetStringField(json, "EcuId");
            if (json.HasField("InventorySaveModel"))
            {
                InventorySaveModel = new InventoryBaseListSaveModel(json["InventorySaveModel"]);
            }
        }
    }
}
