/*
 * Moves one shared ResourceProducer to the tree nearest the player. Init loads and instantiates
 * the spawner prefab. About 5 s later, and then every second, UpdateTrees scans the trees of the
 * active clusters and picks the nearest one. If that tree has changed, it re-initializes the
 * spawner and moves it there.
 */
using Assets.Scripts.Controllers.World.SpacePartitioning;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ResourceMining.MiningTrees {
    public class TerrainTreeResourceSpawnManager : MonoBehaviour {
        private GameManager _gameManager;
        private float _refreshTimerCurrent = 5f;
        private ResourceProducer _treeResSpawner;
        private float _refreshTimer;
        private Vector3 _defaultResSpawnerScale;
        private Vector3 _prevTreePosition;
        private bool _initialized;

        public void Init(GameManager gameManager) {
            _gameManager = gameManager;

            var treeResSpawnerPrefab = Resources.Load<GameObject>("TreeBaseResSpawner");
            _treeResSpawner = Instantiate(treeResSpawnerPrefab, Vector3.zero, Quaternion.identity).GetComponent<ResourceProducer>();
            _defaultResSpawnerScale = _treeResSpawner.transform.localScale;

            _refreshTimer = 1f;
            _prevTreePosition = Vector3.zero;
            _initialized = true;
        }

        private void Update() {
            if (!_initialized) {
                return;
            }
            if (_refreshTimerCurrent <= 0f) {
                UpdateTrees();
            }
            _refreshTimerCurrent -= Time.deltaTime;
        }

        private void UpdateTrees() {
            _refreshTimerCurrent = _refreshTimer;

            if (Terrain.activeTerrain == null || Terrain.activeTerrain.terrainData.treeInstanceCount == 0) {
                return;
            }

            // Squared distances are compared, so 1e8 sets a 10000-unit limit and trees farther
            // away are never picked.
            var minDistance = 1e8f;
            var activeGameSpaceClusters = _gameManager.LevelManager.GameSpaceManager.GetActiveClusters();

            BasicTreeData closest = null;
            var hasClosest = false;
            foreach (var gameSpaceCluster in activeGameSpaceClusters) {
                foreach (var tree in gameSpaceCluster.TreesInstances) {
                    float distance = (tree.Position - _gameManager.LevelManager.Player.CachedTransform.position).sqrMagnitude;
                    if (distance < minDistance) {
                        hasClosest = true;
                        minDistance = distance;
                        closest = tree;
                    }
                }
            }

            if (!hasClosest) {
                return;
            }

            var sqrDist = (closest.Position - _prevTreePosition).sqrMagnitude;
            // 0.25 is 0.5 squared: the same tree, or one within half a unit of the last placed
            // one, leaves the spawner where it is.
            if (sqrDist < 0.25f) {
                return;
            }

            if (hasClosest) {
                var sqrDistToSpawner = (closest.Position - _treeResSpawner.transform.position).sqrMagnitude;
                if (sqrDistToSpawner > 1f) {
                    // Init reruns SetSettings, so each newly reached tree gets a fresh random
                    // stock in the producer.
                    _treeResSpawner.Init(_gameManager);
                    _treeResSpawner.transform.localScale = _defaultResSpawnerScale * closest.HeightScale;
                    
                    var closestTreePos = closest.Position;
                    // The spawner is lifted by its own scaled y: a default scale y of 2 with
                    // HeightScale 1.5 gives 3, so it sits 3 units above the tree base.
                    closestTreePos.y += _treeResSpawner.transform.localScale.y;
                    _treeResSpawner.transform.position = closestTreePos;
                    _prevTreePosition = closest.Position;
                }
            }
        }
    }
}
