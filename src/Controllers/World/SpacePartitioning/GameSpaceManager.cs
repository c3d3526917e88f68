/*
 * Divides the island into square cells of ClusterSize on the X and Z axes and puts the world's
 * spawn content into them. Initialize makes clusters only where something lies, keyed by cell
 * index. After that, ManualUpdate marks the 3×3 block around the player as active and updates only
 * those clusters. Other code can then work only on the clusters that GetActiveClusters yields.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Controllers.World.Spawn;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.SpacePartitioning
{
    /// <summary>
    /// Splits the island into square clusters and keeps the ones near the player active.
    /// </summary>
    public class GameSpaceManager : MonoBehaviour
    {
        /// <summary>
        /// The cell edge is in world units on both the X and Z axes.
        /// </summary>
        private const float ClusterSize = 100f;

        private GameManager _gameManager;
        /// <summary>
        /// The key is the X and Z cell index of a position, as worked out by GetIndex.
        /// </summary>
        private readonly Dictionary<(int, int), GameSpaceCluster> _clusters = new Dictionary<(int, int), GameSpaceCluster>();

        /// <summary>
        /// Puts the terrain's trees and the scene's mine sources, item placers and animal spawn
        /// zones into the clusters that hold them.
        /// </summary>
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            var terrain = Terrain.activeTerrain;
            if (terrain != null)
            {
                var terrainData = terrain.terrainData;
                for (var i = 0; i < terrainData.treeInstanceCount; i++)
                {
                    var tree = terrainData.treeInstances[i];
                    var size = terrainData.size;
                    // Tree positions are stored from 0 to 1 across the terrain, so they are scaled
                    // by its size and offset by its position. Example: a terrain at the origin
                    // that is 1000 wide with a tree at x 0.25 gives x 250, which is cell 2.
                    var position = terrain.GetPosition() + new Vector3(tree.position.x * size.x, tree.position.y * size.y, tree.position.z * size.z);
                    // The loop index is passed with the tree, which ties the data to that terrain
                    // tree instance.
                    GetCluster(position).AddTree(new BasicTreeData(position, tree.heightScale, i));
                }
            }
            // FindObjectsOfType returns only active objects. Each object is placed by where it
            // stands now, and later moves do not change its cluster.
            foreach (var mineSource in FindObjectsOfType<ResourceProducerWorldPlacer>())
            {
                GetCluster(mineSource.transform.position).AddMineSources(mineSource);
            }
            foreach (var placer in FindObjectsOfType<WorldItemSpawnPlacer>())
            {
                GetCluster(placer.transform.position).AddItemPlacer(placer);
            }
            foreach (var zone in FindObjectsOfType<AnimalsSpawnZone>())
            {
                GetCluster(zone.transform.position).AddAnimalSpawnZone(zone);
            }
        }

        /// <summary>
        /// The player's cluster and its eight neighbours are active.
        /// </summary>
        public void ManualUpdate(float deltaTime)
        {
            // This needs a running level with a Player; it reads the position directly.
            var playerPosition = _gameManager.LevelManager.Player.CachedTransform.position;
            var playerX = GetIndex(playerPosition.x);
            var playerZ = GetIndex(playerPosition.z);
            foreach (var pair in _clusters)
            {
                var cluster = pair.Value;
                // A cluster is active when both its X and Z indexes are within one of the
                // player's. Example: a player at (250, -30) is in cell (2,-1), so cells 1 to 3 on
                // X and -2 to 0 on Z are active. Empty cells never exist, so they are never
                // active.
                cluster.IsActive = Mathf.Abs(pair.Key.Item1 - playerX) <= 1 && Mathf.Abs(pair.Key.Item2 - playerZ) <= 1;
                if (cluster.IsActive)
                {
                    cluster.ManualUpdate(deltaTime, _gameManager.LevelManager.EnableDebug);
                }
            }
        }

        /// <summary>
        /// The iteration is lazy and reflects the flags set by the last ManualUpdate.
        /// </summary>
        public IEnumerable<GameSpaceCluster> GetActiveClusters()
        {
            foreach (var cluster in _clusters.Values)
            {
                if (cluster.IsActive)
                {
                    yield return cluster;
                }
            }
        }

        private GameSpaceCluster GetCluster(Vector3 position)
        {
            var key = (GetIndex(position.x), GetIndex(position.z));
            GameSpaceCluster cluster;
            if (!_clusters.TryGetValue(key, out cluster))
            {
                // PosX and PosZ are the cell's centre; key (2,-1) gives (250, -50).
                cluster = new GameSpaceCluster
                {
                    PosX = (key.Item1 + 0.5f) * ClusterSize,
                    PosZ = (key.Item2 + 0.5f) * ClusterSize,
                    Size = ClusterSize
                };
                _clusters[key] = cluster;
            }
            return cluster;
        }

        private static int GetIndex(float coordinate)
        {
            // The floor rounds negatives down, so -30 goes to cell -1 and not 0, which keeps every
            // cell the same size.
            return Mathf.FloorToInt(coordinate / ClusterSize);
        }
    }
}
