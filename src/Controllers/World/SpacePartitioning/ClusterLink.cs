/*
 * Component holding a GameSpaceCluster reference and integer X and Z cluster positions.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.SpacePartitioning {
    public class ClusterLink : MonoBehaviour {
        public GameSpaceCluster LinkToCluster;
        public int ClusterPosX;
        public int ClusterPosZ;
    }
}
