/*
 * Plain record of one tree instance: world position, the height scale that sizes the shared
 * resource spawner, and the instance id.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.SpacePartitioning {
    public class BasicTreeData {
        public Vector3 Position;
        public float HeightScale;
        public int TreeInstanceId;

        public BasicTreeData(Vector3 position, float heightScale, int treeInstanceId) {
            Position = position;
            HeightScale = heightScale;
            TreeInstanceId = treeInstanceId;
        }
    }
}
