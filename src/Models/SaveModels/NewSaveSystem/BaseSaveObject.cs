namespace Assets.Scripts.Models.SaveModels.NewSaveSystem
{
    /// <summary>
    /// Plain object that saves itself as one model.
    /// </summary>
    public class BaseSaveObject
    {
        public virtual BaseSceneSaveModel GetModel()
        {
            return null;
        }

        public virtual void SetModel(BaseSceneSaveModel saveModel)
        {
        }
    }
}
