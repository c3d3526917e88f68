/*
 * Saves a loot point's world id, whether it was looted, and the time it was opened. The time is
 * written as a round-trip "o" string with invariant culture and parsed back with RoundtripKind.
 * The same instant and its DateTimeKind therefore come back whatever the player's locale.
 */
using System;
using System.Globalization;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.StaticEnviroment
{
    /// <summary>
    /// Save model of a looted loot point and the time it was first opened.
    /// </summary>
    public class LootPointSaveModel : BaseSceneSaveModel
    {
        public string WorldId;
        public bool Looted;
        public DateTime LastOpentTime;

        public LootPointSaveModel()
        {
            SaveModelType = SaveModelType.LootPointSaveModel;
        }

        public override JSONObject Serialize()
        {
            var json = new JSONObject();
            json.AddField("WorldId", WorldId);
            json.AddField("Looted", new JSONObject(Looted));
            json.AddField("LastOpentTime", LastOpentTime.ToString("o", CultureInfo.InvariantCulture));
            return json;
        }

        public override void Deserialize(JSONObject json)
        {
            WorldId = MyJsonHelper.GetStringField(json, "WorldId");
            Looted = MyJsonHelper.GetBoolField(json, "Looted");
            // The field must hold a string in the form Serialize writes above.
            LastOpentTime = DateTime.Parse(MyJsonHelper.GetStringField(json, "LastOpentTime"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
    }
}
