using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.MultiplayerWorld
{
    /// <summary>
    /// Creates and removes the objects the player puts into the world: ground-placed items, garden
    /// beds, world items and resource producers.
    /// </summary>
    public class WorldObjectsCreator : MonoBehaviour
    {
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void CreateGroundPlacementObject(ItemGroundPlaced item, Vector3 position, Vector3 rotation)
        {
            throw new System.NotImplementedException();
        }

        public void CreateFarmingObject(ItemGroundPlaced item, Vector3 position, Vector3 rotation)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The object is destroyed; the ground items registry skips destroyed objects when saving.
        /// </summary>
        public void RemoveGroundPlacementObject(MonoBehaviour groundObject)
        {
            Destroy(groundObject.gameObject);
        }

        public void CreateWorldItem(ItemHolder itemHolder, Vector3 position, Vector3 rotation)
        {
            var worldItem = GameResourcesManager.InstantiateFromReferenceGlobal("WorldItem", null, position, Vector3.one,
                Quaternion.Euler(rotation)).GetComponent<WorldItem>();
            worldItem.Init(_gameManager, itemHolder);
            WorldObjectsPool.AddWorldItem(worldItem);
        }

        public void RemoveWorldItem(WorldItem worldItem)
        {
            Destroy(worldItem.gameObject);
        }

        public void RemoveResourceSpawner(ResourceProducer resourceProducer)
        {
            throw new System.NotImplementedException();
        }
    }
}
