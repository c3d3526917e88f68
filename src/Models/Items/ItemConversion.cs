using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// What a converter ("well", "furnace", "campfire") makes of one unit of an item.
    /// </summary>
    public class ItemConversion
    {
        public string ConverterType;
        public Dictionary<string, int> ConvertResult = new Dictionary<string, int>();

        /// <summary>
        /// Reads the item's "conversion": {"converter_type", "result": {item: amount}}; null when absent.
        /// </summary>
        public static ItemConversion GetModel(JSONObject itemJson)
        {
            var json = itemJson["conversion"];
            if (json == null)
            {
                return null;
            }

            return new ItemConversion
            {
                ConverterType = MyJsonHelper.GetStringField(json, "converter_type", string.Empty),
                ConvertResult = MyJsonHelper.GetDictStringInt(json, "result")
            };
        }
    }
}
