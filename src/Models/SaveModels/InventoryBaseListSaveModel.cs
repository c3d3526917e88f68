/*
 * Holds the inventories of one object as a list of InventorySaveModel. It is built either from
 * live inventories or from a saved JSON array. It writes back an array in the same order.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of the inventories of one object, kept as a JSON array.
    /// </summary>
    public class InventoryBaseListSaveModel
    {
        public List<InventorySaveModel> InventoryList = new List<InventorySaveModel>();

        /// <summary>
        /// Keeps the order of the live list, so inventory i is saved at index i.
        /// </summary>
        public InventoryBaseListSaveModel(List<Inventory> inventoryList)
        {
            foreach (var inventory in inventoryList)
            {
                InventoryList.Add(inventory.GetInventoryBaseSaveModel());
            }
        }

        /// <summary>
        /// Walks the array in order, so inventories load back in the order they were saved.
        /// </summary>
        public InventoryBaseListSaveModel(JSONObject jsonObject)
        {
            foreach (var inventoryJson in jsonObject.list)
            {
                InventoryList.Add(new InventorySaveModel(inventoryJson));
            }
        }

        public JSONObject GetSerializedJson()
        {
            // Made as an array type, so an object with no inventories still writes an empty array.
            var json = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var inventory in InventoryList)
            {
                json.Add(inventory.GetSerializedJson());
            }
            return json;
        }
    }
}
