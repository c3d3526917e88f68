using Assets.Scripts.Models.BaseBuildingModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.BaseBuildings
{
    /// <summary>
    /// A base building made from a plan: first a template to place, then a construction site.
    /// </summary>
    public class BaseBuilding : MonoBehaviour
    {
        public void Initialize(GameManager gameManager, BaseBuildingModel model)
        {
            throw new System.NotImplementedException();
        }

        public void SwitchToTemplateState()
        {
            throw new System.NotImplementedException();
        }

        public void SwitchToConstructionState()
        {
            throw new System.NotImplementedException();
        }
    }
}
