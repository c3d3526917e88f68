using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Scene object holding the animal spawn zones of the island as children.
    /// </summary>
    public class AnimalsSpawnZonesAggregator : MonoBehaviour
    {
        public void Init(GameManager gameManager)
        {
            foreach (var zone in GetComponentsInChildren<AnimalsSpawnZone>())
            {
                zone.Init(gameManager);
            }
        }
    }
}
