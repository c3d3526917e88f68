using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Keeps the world items spawned at the item placers.
    /// </summary>
    public class SpawnPoolController : MonoBehaviour
    {
        public void Initialize(GameManager gameManager)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns false when the item belongs to no placer.
        /// </summary>
        public bool RemoveWorldItemFromPlacer(WorldItem worldItem)
        {
            throw new System.NotImplementedException();
        }
    }
}
