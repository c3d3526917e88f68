/*
 * On Start, activates every GameObject under this one, itself included, that carries the empty
 * marker component.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
    public class EnableObjectOnStartMarker : MonoBehaviour { }

    public class EnablerObjectsOnStart : MonoBehaviour
    {
        // Use this for initialization

        void Start()
        {
            // Passing true also returns inactive objects, which are the ones needing activation.
            EnableObjectOnStartMarker[] tempMarkersArray = GetComponentsInChildren<EnableObjectOnStartMarker>(true);
            foreach (var marker in tempMarkersArray)
            {
                marker.gameObject.SetActive(true);
            }
        }
    }
}
