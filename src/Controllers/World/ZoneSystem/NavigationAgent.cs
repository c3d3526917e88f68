using Assets.Scripts.Controllers.Characters;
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
        private float _moveSpeed;

        public void Initialize(ZoneApi zoneApi, Transform cachedTransform)
        {
            _zoneApi = zoneApi;
            _cachedTransform = cachedTransform;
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
            _moveSpeed = speed;
        }

        public void GoToTarget(PathTarget target)
        {
            throw new System.NotImplementedException();
        }

        public bool CheckIsStuck()
        {
            throw new System.NotImplementedException();
        }

        public float GetRemainingDistance()
        {
            throw new System.NotImplementedException();
        }
    }
}
