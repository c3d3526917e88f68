using System.Collections.Generic;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Farming
{
    /// <summary>
    /// Keeps the garden beds of the level, saves them and restores them.
    /// </summary>
    public class FarmingManager : MonoBehaviour
    {
        public void Init(GameManager gameManager)
        {
            throw new System.NotImplementedException();
        }

        public List<GardenBedSaveModel> GetItemsToSerialize()
        {
            throw new System.NotImplementedException();
        }

        public void RefreshFarmingData()
        {
            throw new System.NotImplementedException();
        }
    }
}
