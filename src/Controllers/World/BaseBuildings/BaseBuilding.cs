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

        public BaseBuildingModel Model { get; private set; }

        private GameManager _gameManager;

        public void Initialize(GameManager gameManager, BaseBuildingModel model)
        {
            _gameManager = gameManager;
            Model = model;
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
