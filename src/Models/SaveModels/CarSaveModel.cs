/*
 * Save model of a car, read from and written to JSON. Every key is the field's name, so the JSON
 * constructor and GetSerializedJson must keep the same key list. Position and Rotation go through
 * the MyJsonHelper vector helpers. The trunk goes through InventoryBaseListSaveModel.
 */
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of a car: its prefab, the conditions of its parts, fuel, place and trunk.
    /// </summary>
    public class CarSaveModel
    {
        public string PrefabName;
        public float BodyCondition;
        public float OilCondition;
        public float BeltCondition;
        public float SparkPlugsCondition;
        public float GasLevel;
        public float WheelFLCondition;
        public float WheelFRCondition;
        public float WheelRLCondition;
        public float WheelRRCondition;
        public Vector3 Position;
        /// <summary>
        /// Local euler angles.
        /// </summary>
        public Vector3 Rotation;
        /// <summary>
        /// GetSerializedJson always calls this, so it must be set before saving.
        /// </summary>
        public InventoryBaseListSaveModel InventoryList;

        /// <summary>
        /// Leaves InventoryList null, so the caller fills it before calling GetSerializedJson.
        /// </summary>
        public CarSaveModel()
        {
        }

        public CarSaveModel(JSONObject jsonObject)
        {
            // No fallbacks are passed, so missing keys give whatever the helpers return without
            // one.
            PrefabName = MyJsonHelper.GetStringField(jsonObject, "PrefabName");
            BodyCondition = MyJsonHelper.GetFloatField(jsonObject, "BodyCondition");
            OilCondition = MyJsonHelper.GetFloatField(jsonObject, "OilCondition");
            BeltCondition = MyJsonHelper.GetFloatField(jsonObject, "BeltCondition");
            SparkPlugsCondition = MyJsonHelper.GetFloatField(jsonObject, "SparkPlugsCondition");
            GasLevel = MyJsonHelper.GetFloatField(jsonObject, "GasLevel");
            WheelFLCondition = MyJsonHelper.GetFloatField(jsonObject, "WheelFLCondition");
            WheelFRCondition = MyJsonHelper.GetFloatField(jsonObject, "WheelFRCondition");
            WheelRLCondition = MyJsonHelper.GetFloatField(jsonObject, "WheelRLCondition");
            WheelRRCondition = MyJsonHelper.GetFloatField(jsonObject, "WheelRRCondition");
            Position = MyJsonHelper.GetVector3Field(jsonObject, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "Rotation");
            // The inventory constructor walks this value's list, so the key must hold an array.
            InventoryList = new InventoryBaseListSaveModel(jsonObject["InventoryList"]);
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("PrefabName", PrefabName);
            json.AddField("BodyCondition", BodyCondition);
            json.AddField("OilCondition", OilCondition);
            json.AddField("BeltCondition", BeltCondition);
            json.AddField("SparkPlugsCondition", SparkPlugsCondition);
            json.AddField("GasLevel", GasLevel);
            json.AddField("WheelFLCondition", WheelFLCondition);
            json.AddField("WheelFRCondition", WheelFRCondition);
            json.AddField("WheelRLCondition", WheelRLCondition);
            json.AddField("WheelRRCondition", WheelRRCondition);
            // Vectors are written under the same keys that GetVector3Field reads back.
            MyJsonHelper.AddVector3(json, Position, "Position");
            MyJsonHelper.AddVector3(json, Rotation, "Rotation");
            json.AddField("InventoryList", InventoryList.GetSerializedJson());
            return json;
        }
    }
}
