/*
 * Save model of a garden bed, read from and written to JSON. It keeps the bed's item name, its
 * position and rotation, and how many hours the plant has grown. Each key is the field's name, and
 * the vectors go through the same MyJsonHelper helpers in both directions.
 */
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of a garden bed: its item, place and how long its plant has grown.
    /// </summary>
    public class GardenBedSaveModel
    {
        public string BaseItemName;
        public Vector3 Position;
        public Vector3 Rotation;
        public float GrownHours;

        public GardenBedSaveModel()
        {
        }

        public GardenBedSaveModel(JSONObject jsonObject)
        {
            BaseItemName = MyJsonHelper.GetStringField(jsonObject, "BaseItemName");
            Position = MyJsonHelper.GetVector3Field(jsonObject, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "Rotation");
            // A float, so fractions of an hour are kept.
            GrownHours = MyJsonHelper.GetFloatField(jsonObject, "GrownHours");
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("BaseItemName", BaseItemName);
            MyJsonHelper.AddVector3(json, Position, "Position");
            MyJsonHelper.AddVector3(json, Rotation, "Rotation");
            json.AddField("GrownHours", GrownHours);
            return json;
        }
    }
}
