using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// A place in the level where a resource producer (rock, wood) is spawned.
    /// </summary>
    public class ResourceProducerWorldPlacer : MonoBehaviour
    {
    }
}
