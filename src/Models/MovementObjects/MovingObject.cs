/*
 * An object moved between waypoints by the level's WayPointController. Init caches its references
 * and, when waypoints exist, sets the first one as the target so StartMoving can begin without a
 * MoveTo. MoveTo records the current position as the start and hands the move to the controller.
 * StopMoving clears tweens on both the transform and the rigidbody.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.Models.MovementObjects
{
    public class MovingObject : MonoBehaviour, IInitializable
    {
        public delegate void ArriveWayPoint(WayPoint wayPoint);

        public WayPoint[] LinkedWayPoints;
        /// <summary>
        /// Subscribers are told which waypoint was reached through SetArriveWayPoint.
        /// </summary>
        public ArriveWayPoint OnArriveWayPoint;

        private WayPointController _wayPointController;
        private MoveProperties _moveProperties;
        public Transform CachedTransform { get; private set; }
        public Rigidbody CachedRigidbody { get; private set; }

        /// <summary>
        /// Must run before any movement call, because _moveProperties and the cached references are
        /// null until then.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _wayPointController = gameManager.LevelManager.WayPointController;
            _moveProperties = new MoveProperties(this);
            
            CachedTransform = transform;
            CachedRigidbody = GetComponent<Rigidbody>();

            if (LinkedWayPoints.Length > 0)
            {
                _moveProperties.SetData(LinkedWayPoints[0], CachedTransform.position);
            }
        }

        public void MoveTo(WayPoint wayPoint)
        {
            _moveProperties.SetData(wayPoint, CachedTransform.position);
            _wayPointController.MoveTo(_moveProperties);
        }

        /// <summary>
        /// Resumes toward the stored target, and does nothing if no target has been set.
        /// </summary>
        public void StartMoving()
        {
            if (_moveProperties.MoveToPoint != null)
            {
                _wayPointController.MoveTo(_moveProperties);
            }
        }

        public void StopMoving()
        {
            // Tweens may run on the transform or on the rigidbody, so both are cleared when a
            // rigidbody exists.
            TweenManager.ClearTweens(CachedTransform);
            if(CachedRigidbody != null)
            {
                TweenManager.ClearTweens(CachedRigidbody);
            }
        }

        public void SetArriveWayPoint(WayPoint wayPoint)
        {
            if (OnArriveWayPoint != null)
            {
                OnArriveWayPoint(wayPoint);
            }
        }
    }
}
