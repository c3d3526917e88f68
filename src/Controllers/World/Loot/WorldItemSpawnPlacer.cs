using UnityEngine;

namespace Assets.Scripts.Controllers.World.Loot
{
    /// <summary>
    /// A place in the level where a world item is spawned.
    /// </summary>
    public class WorldItemSpawnPlacer : MonoBehaviour
    {
    }
}
