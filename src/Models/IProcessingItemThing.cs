/*
 * Lets an object export its item-processing state as a save model and restore it.
 */
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Models
{
    public interface IProcessingItemThing
    {
        ItemProcessingSaveModel GetSaveModel();
        void SetProcessingData(ItemProcessingSaveModel saveModel);
    }
}
