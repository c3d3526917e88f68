/*
 * Holds the target waypoint and the start position of one move and estimates how long the move
 * still takes. MovingObject refreshes it through SetData before each move and hands it to the
 * WayPointController.
 */
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.Models.MovementObjects
{
    public class MoveProperties
    {
        private Vector3 _startPosition;

        public WayPoint MoveToPoint { get; private set; }
        public MovingObject MovingObject { get; private set; }

        public MoveProperties(MovingObject movingObject)
        {
            MovingObject = movingObject;
        }

        public void SetData(WayPoint moveTo, Vector3 startPosition)
        {
            MoveToPoint = moveTo;
            _startPosition = startPosition;
        }

        /// <summary>
        /// In Time mode it passes MoveValue, the start, target and current positions to
        /// TweenManager.GetTweenDuration. In Speed mode it divides the remaining distance by
        /// MoveValue, so 6 units at speed 2 gives 3.
        /// </summary>
        public float GetRemainTime()
        {
            if (MoveToPoint.MovingType == WayPoint.MoveType.Time)
            {
                return TweenManager.GetTweenDuration(MoveToPoint.MoveValue, _startPosition,
                       MoveToPoint.CachedTransform.position, MovingObject.CachedTransform.position);
            }

            // A speed below 0.01 returns 0 instead of dividing by a near-zero value.
            if (MoveToPoint.MoveValue < 0.01f)
            {
                return 0;
            }

            return (MovingObject.CachedTransform.position - MoveToPoint.CachedTransform.position).magnitude /
                   MoveToPoint.MoveValue;
        }
    }
}
