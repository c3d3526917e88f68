using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.SpacePartitioning
{
    /// <summary>
    /// Splits the island into square clusters and keeps the ones near the player active.
    /// </summary>
    public class GameSpaceManager : MonoBehaviour
    {
        public void Initialize(GameManager gameManager)
        {
            throw new System.NotImplementedException();
        }

        public void ManualUpdate(float deltaTime)
        {
            throw new System.NotImplementedException();
        }

        public IEnumerable<GameSpaceCluster> GetActiveClusters()
        {
            throw new System.NotImplementedException();
        }
    }
}
