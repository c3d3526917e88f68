using UnityEngine;

namespace Assets.Scripts.Pathfinding
{
    public class NavigationTest : MonoBehaviour
    {
        private AStarAdHocSimpleMovement navMover;

        // Use this for initialization
        private void Start ()
        {
            navMover = GetComponent<AStarAdHocSimpleMovement>();
            // Needs an AStarAdHocSimpleMovement on the same object. Without one, GetComponent
            // returns null and this call throws.
            navMover.SetNewTargetPosition(new Vector3(-615.3448f, 39, 125), true);
        }
	
        // Update is called once per frame
        private void Update ()
        {
        }
    }
}
