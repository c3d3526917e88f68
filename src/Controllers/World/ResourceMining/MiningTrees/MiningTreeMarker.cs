/*
 * Empty component with no members; it contributes only its presence on a GameObject.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ResourceMining.MiningTrees {
    public class MiningTreeMarker : MonoBehaviour {
    }
}
