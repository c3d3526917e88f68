using UnityEngine;

namespace Assets.Scripts.Pathfinding
{
    /// <summary>
    /// Moves its object along an A* path to a target position.
    /// </summary>
    public class AStarAdHocSimpleMovement : MonoBehaviour
    {
        public void SetNewTargetPosition(Vector3 targetPosition, bool recalculatePath)
        {
            throw new System.NotImplementedException();
        }
    }
}
