using Assets.Scripts.Models.BaseBuildingModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.BaseBuildings
{
    /// <summary>
    /// A base building made from a plan: first a template to place, then a construction site.
    /// </summary>
    public class BaseBuilding : MonoBehaviour
    {
        public GameObject TemplateModel;
        public GameObject ConstructionModel;

        public void Initialize(GameManager gameManager, BaseBuildingModel model)
        {
        }

        public void SwitchToTemplateState()
        {
            TemplateModel.SetActive(true);
            ConstructionModel.SetActive(false);
        }

        public void SwitchToConstructionState()
        {
            TemplateModel.SetActive(false);
            ConstructionModel.SetActive(true);
        }
    }
}
