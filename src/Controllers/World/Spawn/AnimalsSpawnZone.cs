using Assets.Scripts.Controllers.Characters.PlayerControllers;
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
        public AnimalType AnimalType;
        public int AnimalsCount;
        public float Radius;
        public float TrackPlayerDistance;

        private PlayerViewController _player;

        public ZoneApi ZoneApi { get; private set; }

        public bool Initialized { get; private set; }

        public void Init(GameManager gameManager)
        {
            _player = gameManager.LevelManager.Player;
            ZoneApi = new ZoneApi(transform.position, Radius);
            for (int i = 0; i < AnimalsCount; i++)
            {
                gameManager.LevelManager.SpawnPoolController.SpawnAnimal(AnimalType, this, ZoneApi.GetRandomWaypoint());
            }
            Initialized = true;
        }

        /// <summary>
        /// The zone tracks the player while he is within TrackPlayerDistance of its centre.
        /// </summary>
        private void Update()
        {
            if (!Initialized)
            {
                return;
            }
            var state = (_player.CachedTransform.position - transform.position).sqrMagnitude < TrackPlayerDistance * TrackPlayerDistance
                ? ZoneApi.NavZoneApiState.TrackPlayer
                : ZoneApi.NavZoneApiState.Enabled;
            if (state != ZoneApi.State)
            {
                ZoneApi.SetState(state);
            }
        }
    }
}
