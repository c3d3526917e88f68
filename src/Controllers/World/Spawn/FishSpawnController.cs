using Assets.Scripts.Controllers.World.Underwater;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Spawns the fish of the level and tells which one is near the fishing rod.
    /// </summary>
    public class FishSpawnController : MonoBehaviour
    {
        public FishController NearFish { get; set; }
        public int FishSpawnCount { get; set; }

        public void Initialize(GameManager gameManager)
        {
            throw new System.NotImplementedException();
        }
    }
}
