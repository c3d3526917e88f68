/*
 * Reads and writes the craft in progress: the item, how many of it, and when the craft started.
 * Each key is the field's name and is read and written the same way.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of the craft in progress; an empty ItemName means none.
    /// </summary>
    public class CurrentCraftSaveModel
    {
        public string ItemName;
        public int ItemAmount;
        /// <summary>
        /// Kept as a string and written back as it is, with no parsing in this class.
        /// </summary>
        public string StartCraftTime;

        public CurrentCraftSaveModel()
        {
        }

        public CurrentCraftSaveModel(JSONObject jsonObject)
        {
            // No fallbacks are passed, so missing keys give whatever the helper returns without
            // one.
            ItemName = MyJsonHelper.GetStringField(jsonObject, "ItemName");
            ItemAmount = MyJsonHelper.GetIntField(jsonObject, "ItemAmount");
            StartCraftTime = MyJsonHelper.GetStringField(jsonObject, "StartCraftTime");
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("ItemName", ItemName);
            json.AddField("ItemAmount", ItemAmount);
            json.AddField("StartCraftTime", StartCraftTime);
            return json;
        }
    }
}
