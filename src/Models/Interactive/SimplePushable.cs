/*
 * Pushes a resting rigidbody away from the player when used. Start finds the player in the scene
 * and caches the Rigidbody. Use adds an impulse along the player's facing direction, scaled by
 * ForceFactor, only while the body is asleep, so using it again while it is still moving adds
 * nothing.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    /// <summary>
    /// Guarantees the Rigidbody that Start fetches is present.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class SimplePushable : MonoBehaviour, IBaseInteractive
    {
        public GameObject MainGameObject { get; set; }
        public float ForceFactor = 1;
        public int GlobalId { get; set; }

        private Rigidbody _rigidBody;

        private PlayerViewController _player;

        void Start()
        {
            // The player is looked up once, so the push always uses the player found at Start.
            _player = (PlayerViewController)FindObjectOfType(typeof(PlayerViewController));
            MainGameObject = gameObject;
            _rigidBody = GetComponent<Rigidbody>();
        }

        public bool Use(PlayerViewController pvc = null)
        {
            if (_rigidBody.IsSleeping())
            {
                _rigidBody.AddForce(_player.CachedTransform.forward * ForceFactor, ForceMode.Impulse);
            }
            return true;
        }
    }
}
