using Assets.Scripts.Controllers.World.Loot;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Holds the level's mine sources and item placers and fills them when the level starts.
    /// </summary>
    public class ResourceSpawnZonesAgregator : MonoBehaviour
    {
        public void Init(GameManager gameManager)
        {
            foreach (var mineSource in GetComponentsInChildren<ResourceProducerWorldPlacer>())
            {
                mineSource.Init(gameManager);
            }
            foreach (var placer in GetComponentsInChildren<WorldItemSpawnPlacer>())
            {
                placer.Init(gameManager);
            }
        }
    }
}
