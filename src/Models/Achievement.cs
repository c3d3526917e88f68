/*
 * An achievement's progress towards MaxValue, with the progress already sent kept apart in
 * ServerValue. It is saved and loaded as JSON, with its type written as text and read back through
 * AchievementsController.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Достижение: прогресс CurrentValue до MaxValue; ServerValue - прогресс, уже отправленный в сеть
    /// </summary>
    public class Achievement
    {
        /// <summary>
        /// The gameManager argument is not stored.
        /// </summary>
        public Achievement(string googleId, string name, int currentValue, int maxValue, int serverValue,
            AchievementType type, GameManager gameManager)
        {
            GoolgeID = googleId;
            Name = name;
            CurrentValue = currentValue;
            MaxValue = maxValue;
            ServerValue = serverValue;
            Type = type;
        }

        public string GoolgeID { get; private set; }
        public string Name { get; private set; }
        public int CurrentValue { get; set; }
        public int MaxValue { get; private set; }
        public int ServerValue { get; set; }
        public AchievementType Type { get; private set; }

        public void Increment(int amount)
        {
            // Progress is capped at MaxValue: 8 plus 5 with a maximum of 10 gives 10. A negative
            // amount lowers it.
            CurrentValue = Math.Min(CurrentValue + amount, MaxValue);
        }

        public void Unlock()
        {
            // Neither this nor Increment changes ServerValue, so the gap between the two values
            // remains for code that sends progress.
            CurrentValue = MaxValue;
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("google_id", GoolgeID);
            json.AddField("name", Name);
            json.AddField("current_value", CurrentValue);
            json.AddField("max_value", MaxValue);
            json.AddField("server_value", ServerValue);
            // The type is written as its enum name, which DeserializeJson turns back into the
            // type.
            json.AddField("type", Type.ToString());
            return json;
        }

        public static Achievement DeserializeJson(JSONObject json, GameManager gameManager)
        {
            // Reads the same field names GetSerializedJson writes, so a saved achievement loads
            // back with the same values.
            return new Achievement(MyJsonHelper.GetStringField(json, "google_id"), MyJsonHelper.GetStringField(json, "name"),
                MyJsonHelper.GetIntField(json, "current_value"), MyJsonHelper.GetIntField(json, "max_value"),
                MyJsonHelper.GetIntField(json, "server_value"),
                AchievementsController.StringToAchivementType(MyJsonHelper.GetStringField(json, "type")), gameManager);
        }
    }
}
