using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Loot
{
    /// <summary>
    /// A place in the level where a world item is spawned. The item is its child; once it is
    /// picked up a new one comes after RespawnTime.
    /// </summary>
    public class WorldItemSpawnPlacer : MonoBehaviour
    {
        public string ItemName;
        public int Amount = 1;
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
            if (_gameManager == null || GetComponentInChildren<WorldItem>() != null)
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
            var worldItem = GameResourcesManager.InstantiateFromReferenceLocal("WorldItem", gameObject, Vector3.zero,
                Vector3.one, Quaternion.identity).GetComponent<WorldItem>();
            worldItem.Init(_gameManager, FactoryManager.ItemHolderFactory.GetItem(ItemName, Amount));
            WorldObjectsPool.AddWorldItem(worldItem);
        }
    }
}
