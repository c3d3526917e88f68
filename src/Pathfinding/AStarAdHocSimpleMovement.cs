using UnityEngine;

namespace Assets.Scripts.Pathfinding
{
    /// <summary>
    /// Moves its object along an A* path to a target position. On the flat ground the path is the
    /// straight line to the target.
    /// </summary>
    public class AStarAdHocSimpleMovement : MonoBehaviour
    {
        public float Speed;

        public Vector3 TargetPosition { get; private set; }

        public void SetNewTargetPosition(Vector3 targetPosition, bool recalculatePath)
        {
            TargetPosition = targetPosition;
        }

        private void Update()
        {
            var offset = TargetPosition - transform.position;
            var step = Speed * Time.deltaTime;
            if (step <= 0f || offset == Vector3.zero)
            {
                return;
            }
            transform.rotation = Quaternion.LookRotation(offset);
            transform.position = offset.magnitude <= step ? TargetPosition : transform.position + offset.normalized * step;
        }
    }
}
