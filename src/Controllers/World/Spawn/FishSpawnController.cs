using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Underwater;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Spawns the fish of the level and tells which one is near the fishing rod. The fish swim
    /// from this point while the player is within 30 units of it and are parked otherwise.
    /// </summary>
    public class FishSpawnController : MonoBehaviour
    {
        public int MaxFishCount = 3;
        public float NearFishSqrDistance = 4f;

        public FishController NearFish { get; set; }
        public int FishSpawnCount { get; set; }

        private readonly List<FishController> _fishes = new List<FishController>();
        private GameManager _gameManager;
        private bool _active;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            FishSpawnCount = MaxFishCount;
            for (var i = 0; i < MaxFishCount; i++)
            {
                var fish = GameResourcesManager.InstantiateFromReference("Fish", gameObject).GetComponent<FishController>();
                fish.Initialize(gameManager);
                _fishes.Add(fish);
            }
        }

        /// <summary>
        /// Caught fish are freed; killed ones stay as world items until picked up.
        /// </summary>
        private void Update()
        {
            if (_gameManager == null)
            {
                return;
            }
            var playerPosition = _gameManager.LevelManager.Player.CachedTransform.position;
            var active = (playerPosition - transform.position).sqrMagnitude < 900f;
            NearFish = null;
            var nearest = NearFishSqrDistance;
            foreach (var fish in _fishes.ToArray())
            {
                if (fish == null || fish.NeedToBeFree)
                {
                    _fishes.Remove(fish);
                    if (fish != null)
                    {
                        Destroy(fish.gameObject);
                    }
                }
                else if (!fish.IsDead && active != _active)
                {
                    fish.SetBusy(active);
                    fish.SetPosition(transform.position);
                }
                else if (!fish.IsDead && active && fish.SqrDistToFishingRod < nearest)
                {
                    nearest = fish.SqrDistToFishingRod;
                    NearFish = fish;
                }
            }
            _active = active;
        }
    }
}
