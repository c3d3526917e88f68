/*
 * Save model of an item placed on the ground, read from and written to JSON. The name, hp and
 * vectors are always written. The inventories and the two nested models are written only when set
 * and read only when their key is there. So an item saved without them loads with them null, and
 * saves again in the same shape. The nested models are rebuilt through SaveModelFactory from the
 * form SerializeToJson writes.
 */
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of an item placed on the ground. The inventories, the electric part and the
    /// custom model may be null and are then left out of the JSON.
    /// </summary>
    public class GroundItemSaveModel
    {
        public string BaseItemName;
        public float Hp;
        public Vector3 Position;
        public Vector3 Rotation;
        public InventoryBaseListSaveModel InventoryList;
        public BaseSceneSaveModel ElectricPartSaveModel;
        public BaseSceneSaveModel CustomSaveModel;

        public GroundItemSaveModel()
        {
        }

        public GroundItemSaveModel(JSONObject jsonObject)
        {
            BaseItemName = MyJsonHelper.GetStringField(jsonObject, "BaseItemName");
            Hp = MyJsonHelper.GetFloatField(jsonObject, "Hp");
            Position = MyJsonHelper.GetVector3Field(jsonObject, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "Rotation");
            // A missing key leaves InventoryList null rather than an empty list.
            if (jsonObject.HasField("InventoryList"))
            {
                InventoryList = new InventoryBaseListSaveModel(jsonObject["InventoryList"]);
            }
            // The two nested models use snake_case keys, unlike the PascalCase keys above, and the
            // same keys are used when writing.
            ElectricPartSaveModel = GetSaveModel(jsonObject, "electric_system_part");
            CustomSaveModel = GetSaveModel(jsonObject, "custom_save_model");
        }

        /// <summary>
        /// The model is stored as {"type", "data"}, as CustomConstructionObjectSaveModel stores its
        /// electric part.
        /// </summary>
        private static BaseSceneSaveModel GetSaveModel(JSONObject jsonObject, string key)
        {
            // A missing key gives null, matching the null checks in GetSerializedJson.
            return jsonObject.HasField(key) ? FactoryManager.SaveModelFactory.GetSaveModel(jsonObject[key]) : null;
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("BaseItemName", BaseItemName);
            json.AddField("Hp", Hp);
            MyJsonHelper.AddVector3(json, Position, "Position");
            MyJsonHelper.AddVector3(json, Rotation, "Rotation");
            // Leaving out a null part, instead of writing null, keeps HasField false for it on the
            // next load.
            if (InventoryList != null)
            {
                json.AddField("InventoryList", InventoryList.GetSerializedJson());
            }
            if (ElectricPartSaveModel != null)
            {
                json.AddField("electric_system_part", ElectricPartSaveModel.SerializeToJson());
            }
            if (CustomSaveModel != null)
            {
                json.AddField("custom_save_model", CustomSaveModel.SerializeToJson());
            }
            return json;
        }
    }
}
