/*
 * Holds a serialized world identifier; GenerateWorldId overwrites it with a fresh random GUID
 * string.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.World {
    public class GlobalIDComponent : MonoBehaviour {
        [SerializeField] public string WorldId;

        public void GenerateWorldId() {
            WorldId = Guid.NewGuid().ToString();
        }
    }
}
