/*
 * Waypoint data read by moving objects: how to reach this point, what comes next, and the delay
 * and rotation settings.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models.MovementObjects
{
    public class WayPoint : MonoBehaviour
    {
        /// <summary>
        /// Decides how MoveValue is read: as a speed in Speed mode, or handed to the tween duration
        /// calculation in Time mode.
        /// </summary>
        public enum MoveType
        {
            Speed,
            Time
        }

        public MoveType MovingType;
        public float MoveValue;

        public WayPoint NextPoint;
        public WayPointController.WayPointCompleteAction CompleteAction;
        public float Delay;
        public Vector3 RotateTo;
        public float RotateTime = 1;
        public Transform CachedTransform { get; private set; }
        
        /// <summary>
        /// Must be called before MoveProperties reads CachedTransform, which is null until then.
        /// </summary>
        public void Init()
        {
            CachedTransform = transform;
        }
    }
}
