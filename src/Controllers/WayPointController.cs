using Assets.Scripts.Models.MovementObjects;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Moves moving objects (doors, platforms) along their waypoints.
    /// </summary>
    public class WayPointController : MonoBehaviour
    {
        /// <summary>
        /// What a waypoint does once it is reached.
        /// </summary>
        public enum WayPointCompleteAction
        {
            None
        }

        /// <summary>
        /// Prepares the waypoints and moving objects of the scene.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            foreach (var wayPoint in FindObjectsOfType<WayPoint>())
            {
                wayPoint.Init();
            }
            foreach (var movingObject in FindObjectsOfType<MovingObject>())
            {
                movingObject.Init(gameManager);
            }
        }

        public void MoveTo(MoveProperties moveProperties)
        {
            Move(moveProperties, 0f);
        }

        /// <summary>
        /// Tweens the object's transform to the waypoint in the time left; on arrival it waits the
        /// waypoint's Delay and goes on to its NextPoint, if any.
        /// </summary>
        private void Move(MoveProperties moveProperties, float delay)
        {
            var movingObject = moveProperties.MovingObject;
            var wayPoint = moveProperties.MoveToPoint;
            movingObject.StopMoving();
            movingObject.CachedTransform.DOMove(wayPoint.CachedTransform.position, moveProperties.GetRemainTime())
                .SetEase(Ease.Linear)
                .SetDelay(delay)
                .OnComplete(() =>
                {
                    movingObject.SetArriveWayPoint(wayPoint);
                    if (wayPoint.NextPoint != null)
                    {
                        moveProperties.SetData(wayPoint.NextPoint, movingObject.CachedTransform.position);
                        Move(moveProperties, wayPoint.Delay);
                    }
                });
        }
    }
}
