/*
 * A respawn point for one kind of world item. It counts as filled while a WorldItem sits in its
 * hierarchy, and spawning puts a new one under it and adds it to the world objects pool.
 */
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Loot
{
    /// <summary>
    /// A place in the level where a world item is spawned.
    /// </summary>
    public class WorldItemSpawnPlacer : RespawnPlacer
    {
        public string ItemName;
        public int Amount = 1;

        protected override bool HasSpawned()
        {
            // GetComponentInChildren also checks this object and, by default, only active
            // children. So an item that is taken away or deactivated marks the place as empty.
            return GetComponentInChildren<WorldItem>() != null;
        }

        protected override void Spawn()
        {
            // The item is made as a child at the placer's origin with unit scale, which is where
            // HasSpawned looks for it.
            var worldItem = GameResourcesManager.InstantiateFromReferenceLocal("WorldItem", gameObject, Vector3.zero,
                Vector3.one, Quaternion.identity).GetComponent<WorldItem>();
            // The item's holder is built from ItemName and Amount on every spawn.
            worldItem.Init(GameManager, FactoryManager.ItemHolderFactory.GetItem(ItemName, Amount));
            WorldObjectsPool.AddWorldItem(worldItem);
        }
    }
}
