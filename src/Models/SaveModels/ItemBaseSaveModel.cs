/*
 * Holds one item name, with no JSON reading or writing of its own.
 */
namespace Assets.Scripts.Models.SaveModels
{
    public class ItemBaseSaveModel
    {
        public string ItemName;
    }
}
