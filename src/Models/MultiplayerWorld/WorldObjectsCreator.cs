using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Utility;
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

        /// <summary>
        /// The placed object is registered with the ground items, which save it.
        /// </summary>
        public void CreateGroundPlacementObject(ItemGroundPlaced item, Vector3 position, Vector3 rotation)
        {
            var groundObject = GameResourcesManager.InstantiateFromReferenceGlobal(item.Prefab, null, position, Vector3.one,
                Quaternion.Euler(rotation));
            groundObject.Initialize(_gameManager);
            _gameManager.LevelManager.GroundPlacedItemsManager.ItemPlaced(item, groundObject);
        }

        public void CreateFarmingObject(ItemGroundPlaced item, Vector3 position, Vector3 rotation)
        {
            var gardenBed = GameResourcesManager.InstantiateFromReferenceGlobal(item.Prefab, null, position, Vector3.one,
                Quaternion.Euler(rotation));
            _gameManager.LevelManager.FarmingManager.GardenBedPlaced(gardenBed, item.Names[0], 0f);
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

        /// <summary>
        /// The emptied producer leaves its placer, which spawns a new one when its cluster is
        /// active again.
        /// </summary>
        public void RemoveResourceSpawner(ResourceProducer resourceProducer)
        {
            resourceProducer.transform.parent = null;
        }
    }
}
