using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ZoneSystem
{
    /// <summary>
    /// Navigation state of an animal spawn zone, read by the animals living in it, and the
    /// waypoints they walk to inside the zone.
    /// </summary>
    public class ZoneApi
    {
        /// <summary>
        /// None is 0, the value of an unset state.
        /// </summary>
        public enum NavZoneApiState
        {
            None,
            Disabled,
            Enabled,
            TrackPlayer
        }

        private readonly Vector3 _center;
        private readonly float _radius;

        public ZoneApi(Vector3 center, float radius)
        {
            _center = center;
            _radius = radius;
        }

        public NavZoneApiState State { get; private set; }

        public Action<NavZoneApiState> OnStateChanged;

        public void SetState(NavZoneApiState state)
        {
            State = state;
            if (OnStateChanged != null)
            {
                OnStateChanged(state);
            }
        }

        public Vector3 GetRandomWaypoint()
        {
            return _center + new Vector3(UnityEngine.Random.Range(-_radius, _radius), 0f, UnityEngine.Random.Range(-_radius, _radius));
        }
    }
}
