/*
 * Unity component whose only data is a public link to another GameObject.
 */
using UnityEngine;

namespace Assets.Scripts.Models {
    public class HitableReference : MonoBehaviour {
        public GameObject HitableObject;
    }
}
