/*
 * Converts a list of item names to and from a JSON array of strings, keeping only the name of each
 * entry. Either constructor fills Items in the order given, and GetSerializedJson writes them back
 * in that same order. For example, ["a","b"] loads as two items named a then b and saves as the
 * same array.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of a list of items kept by name, such as the learned blueprints.
    /// </summary>
    public class ListItemBaseSaveModel
    {
        public List<ItemBaseSaveModel> Items = new List<ItemBaseSaveModel>();

        public ListItemBaseSaveModel(List<string> itemNames)
        {
            foreach (var itemName in itemNames)
            {
                Items.Add(new ItemBaseSaveModel {ItemName = itemName});
            }
        }

        public ListItemBaseSaveModel(JSONObject jsonObject)
        {
            foreach (var item in jsonObject.list)
            {
                Items.Add(new ItemBaseSaveModel {ItemName = item.str});
            }
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var item in Items)
            {
                json.Add(new JSONObject(JSONObject.Type.STRING) {str = item.ItemName});
            }
            return json;
        }
    }
}
