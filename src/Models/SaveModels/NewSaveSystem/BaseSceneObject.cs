using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem
{
    /// <summary>
    /// Scene object that saves itself as one model or as a list of models.
    /// </summary>
    public class BaseSceneObject : MonoBehaviour
    {
        public virtual BaseSceneSaveModel GetModel()
        {
            return null;
        }

        public virtual void SetModel(BaseSceneSaveModel saveModel)
        {
        }

        public virtual List<BaseSceneSaveModel> GetModels()
        {
            return null;
        }

        public virtual void SetModels(List<BaseSceneSaveModel> saveModels)
        {
        }
    }
}
