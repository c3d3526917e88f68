using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// A place in the level where a resource producer (rock, wood) is spawned. The producer is its
    /// child; once it is gone a new one comes after RespawnTime.
    /// </summary>
    public class ResourceProducerWorldPlacer : MonoBehaviour
    {
        public string ProducerPrefab;
        public float RespawnTime = 600f;

        private GameManager _gameManager;
        private float _respawnTimer;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            Spawn();
        }

        public void ManualUpdate(float deltaTime)
        {
            if (_gameManager == null || GetComponentInChildren<ResourceProducer>() != null)
            {
                return;
            }
            _respawnTimer -= deltaTime;
            if (_respawnTimer <= 0f)
            {
                Spawn();
            }
        }

        private void Spawn()
        {
            _respawnTimer = RespawnTime;
            var producer = GameResourcesManager.InstantiateFromReferenceLocal(ProducerPrefab, gameObject, Vector3.zero,
                Vector3.one, Quaternion.identity);
            producer.GetComponent<ResourceProducer>().Init(_gameManager);
        }
    }
}
