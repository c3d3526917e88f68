/*
 * Hides the object's mesh at Awake, if it has one, while the GameObject itself stays active.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World {
    public class NoConstructionZoneController : MonoBehaviour {
        private void Awake() {
            var mr = GetComponent<MeshRenderer>();
            if (mr != null) {
                mr.enabled = false;
            }
        }
    }
}
