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
            foreach (var placer in GetComponentsInChildren<RespawnPlacer>())
            {
                placer.Init(gameManager);
            }
        }
    }
}
