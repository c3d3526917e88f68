/*
 * Keeps this object 10000 units from the player, opposite the sun's forward direction, and
 * recomputes the position every frame once Initialize has supplied the player transform.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World {
    public class RealSunPlaceController : MonoBehaviour {
        public Transform SunTransform;
        public Transform MoonTransform;
        public GameObject GlobalLight;

        private GameManager _gameManager;
        private Transform _playerTransform;
        private Transform _cachedTransform;
        private Vector3 _vecToInverse;
        private bool _initialized;

        public void Initialize(GameManager gameManager) {
            _gameManager = gameManager;
            _playerTransform = _gameManager.LevelManager.Player.CachedTransform;
            _cachedTransform = transform;
            _initialized = true;
        }

        private void Update() {
            if (!_initialized) {
                return;
            }

            // Example: a player at the origin with sun forward (0, -1, 0) puts this object at (0,
            // 10000, 0).
            _cachedTransform.position = _playerTransform.position + SunTransform.forward * -1f * 10000f;
        }
    }
}
