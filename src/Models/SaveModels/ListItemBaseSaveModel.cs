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
    }
}
