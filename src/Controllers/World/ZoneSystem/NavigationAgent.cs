using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Pathfinding;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ZoneSystem
{
    /// <summary>
    /// Moves an animal along the paths of its zone, to a waypoint or to the player.
    /// </summary>
    public class NavigationAgent : MonoBehaviour
    {
        private ZoneApi _zoneApi;
        private Transform _cachedTransform;
        private PredatorAnimal _predator;
        private AStarAdHocSimpleMovement _movement;

        public void Initialize(ZoneApi zoneApi, Transform cachedTransform)
        {
            _zoneApi = zoneApi;
            _cachedTransform = cachedTransform;
            _movement = GetComponent<AStarAdHocSimpleMovement>();
        }

        /// <summary>
        /// Predators also chase the player.
        /// </summary>
        public void Initialize(PredatorAnimal predator)
        {
            _predator = predator;
        }

        public void SetMoveSpeed(float speed)
        {
            _movement.Speed = speed;
        }

        /// <summary>
        /// The player is a target for predators only; any other target is a new waypoint of the
        /// zone. The animal stays at its own height on the flat ground.
        /// </summary>
        public void GoToTarget(PathTarget target)
        {
            var position = target == PathTarget.Player
                ? _predator.Player.CachedTransform.position
                : _zoneApi.GetRandomWaypoint();
            position.y = _cachedTransform.position.y;
            _movement.SetNewTargetPosition(position, true);
        }

        /// <summary>
        /// A straight line over the flat ground never gets stuck.
        /// </summary>
        public bool CheckIsStuck()
        {
            return false;
        }

        public float GetRemainingDistance()
        {
            return Vector3.Distance(_cachedTransform.position, _movement.TargetPosition);
        }
    }
}
