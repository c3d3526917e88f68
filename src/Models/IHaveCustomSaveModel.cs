/*
 * Lets an object export its state as a scene save model and restore it from one.
 */
using Assets.Scripts.Models.SaveModels.NewSaveSystem;

namespace Assets.Scripts.Models
{
    public interface IHaveCustomSaveModel
    {
        BaseSceneSaveModel GetCustomModel();
        void SetCustomModel(BaseSceneSaveModel model);
    }
}
