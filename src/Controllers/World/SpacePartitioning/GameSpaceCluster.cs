/*
 * Represents one square cell of the world. It collects trees, mine sources, item placers and
 * animal spawn zones through the Add methods, and it answers whether a point lies inside it.
 * ManualUpdate ticks mine sources first, then item placers; trees and animal zones are only
 * stored.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Controllers.World.Spawn;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.SpacePartitioning {
    public class GameSpaceCluster {
        public float PosX;
        public float PosZ;
        public float Size;
        public List<BasicTreeData> TreesInstances = new List<BasicTreeData>();
        public List<ResourceProducerWorldPlacer> MineSources = new List<ResourceProducerWorldPlacer>();
        public List<WorldItemSpawnPlacer> ItemsPlacers = new List<WorldItemSpawnPlacer>();
        public List<AnimalsSpawnZone> AnimalSpawnZones = new List<AnimalsSpawnZone>();
        public bool IsActive { get; set; }

        public bool IsPointInside(Vector3 position) {
            // Bounds are strict and y is ignored: PosX 100 with Size 50 accepts x from just above
            // 75 to just below 125, so a point exactly on an edge is outside.
            if (position.x > PosX - Size / 2f &&
                position.x < PosX + Size / 2f &&
                position.z > PosZ - Size / 2f &&
                position.z < PosZ + Size / 2f) {
                return true;
            }

            return false;
        }

        public void AddTree(BasicTreeData tree) {
            TreesInstances.Add(tree);
        }

        public void AddMineSources(ResourceProducerWorldPlacer mineSource) {
            // There is no duplicate check, so a mine source added twice is ticked twice per
            // ManualUpdate.
            MineSources.Add(mineSource);
        }

        public void AddItemPlacer(WorldItemSpawnPlacer placer) {
            ItemsPlacers.Add(placer);
        }

        public void AddAnimalSpawnZone(AnimalsSpawnZone zone) {
            AnimalSpawnZones.Add(zone);
        }

        /// <summary>
        /// Lets the cluster's mine sources and item placers respawn what was taken.
        /// </summary>
        public void ManualUpdate(float timeDelta, bool debugMode = false) {
            foreach (var mineSource in MineSources) {
                mineSource.ManualUpdate(timeDelta);
            }
            foreach (var placer in ItemsPlacers) {
                placer.ManualUpdate(timeDelta);
            }
        }
    }
}
