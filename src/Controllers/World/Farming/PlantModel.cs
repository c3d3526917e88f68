/*
 * Builds a plant description from one JSON object: display name, single flag, start and end sizes,
 * growth hours and the harvested item with its amount. The plant's key name is passed in
 * separately from the JSON.
 */
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Farming {
    public class PlantModel {
        public string PlantName;
        public string LocalizedPlantName;
        public bool IsSingle;
        public Vector3 StartSize;
        public Vector3 EndSize;
        public float HoursToGrow;
        public string FinalItemName;
        public int FinalItemAmount;

        public PlantModel(JSONObject json, string plantName) {
            PlantName = plantName;
            LocalizedPlantName = json.GetField("localized_name").str;
            IsSingle = json.GetField("is_single").b;
            StartSize = MyJsonHelper.GetVector3Field(json, "start_size");
            EndSize = MyJsonHelper.GetVector3Field(json, "end_size");
            HoursToGrow = json.GetField("hours_to_grow").n;
            FinalItemName = json.GetField("final_item_name").str;
            // The JSON number is a float, so the cast truncates toward zero; for example, 2.9
            // gives 2.
            FinalItemAmount = (int) json.GetField("final_item_amount").n;
        }
    }
}
