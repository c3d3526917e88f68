/*
 * Spins the object about Y at 100 degrees per second, starting from its initial rotation.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    /// <summary>
    /// Kept as a field so the angle builds up across frames rather than being read back from the
    /// transform each time.
    /// </summary>
    private Vector3 angle;

    void Start()
    {
        angle = transform.eulerAngles;
    }

    void Update()
    {
        angle.y += Time.deltaTime * 100;
        transform.eulerAngles = angle;
    }

}
