using Assets.Scripts.Controllers.World.ZoneSystem;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Area where animals are spawned and live; its ZoneApi tells them whether the player is
    /// tracked.
    /// </summary>
    public class AnimalsSpawnZone : MonoBehaviour
    {
        public ZoneApi ZoneApi { get; private set; }

        public bool Initialized { get; private set; }

        public void Init(GameManager gameManager)
        {
            throw new System.NotImplementedException();
        }
    }
}
