/*
 * Flies a pooled arrow along a ballistic arc computed by hand, sticks it into whatever it hits,
 * and later hands it back to the pool. Init launches the arrow and makes sure it has a Rigidbody
 * so that collisions are reported. Update moves it each frame while it is in flight.
 * OnCollisionEnter stops it, parents it to the object it hit and passes the arrow item to any
 * IHitable there. After five seconds stuck, Update marks it free and moves it back under the root
 * given to SetRoot.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using UnityEngine;
using IHitable = Assets.Scripts.Controllers.World.Base.IHitable;

namespace Assets.Scripts.Controllers
{
    public class ArrowController : MonoBehaviour
    {
        public ItemBase BaseArrowItem { get; set; }
        public bool IsFree { get; private set; }
        private Transform _rootTransform;
        private Transform _cachedTransform;
        private Vector3 _direction;
        private Vector3 _horSpeed;
        private float _verticalSpeed;

        private const float _poolTimerInitValue = 5.0f;
        private float _backToPoolTimer = _poolTimerInitValue;
        private bool _initialized;
        private bool _stopped;

        public void SetRoot(Transform root)
        {
            _rootTransform = root;
        }

        /// <summary>
        /// Splits the launch into a horizontal velocity and a vertical speed: with speed 20 and
        /// direction (0.6, 0.8, 0), the horizontal velocity is (12, 0, 0) and the vertical speed is
        /// 16.
        /// </summary>
        public void Init(float speed, Vector3 direction)
        {
            _direction = direction.normalized;
            _horSpeed = direction;
            _horSpeed.y = 0;
            _horSpeed *= speed;
            _verticalSpeed = _direction.y * speed;

            _cachedTransform = transform;

            // Every hit destroys the Rigidbody, so a reused arrow needs a new one before it can
            // collide again.
            if (GetComponent<Rigidbody>() == null)
            {
                gameObject.AddComponent<Rigidbody>();
            }

            GetComponent<Collider>().enabled = true;

            UpdateRotation();

            IsFree = false;
            _stopped = false;
            _initialized = true;
        }

        private void Update()
        {
            if (_initialized && !IsFree)
            {
                var deltaTime = Time.deltaTime;

                if (!_stopped)
                {
                    var pos = _cachedTransform.position;
                    var yCoord = pos.y + _verticalSpeed * deltaTime;
                    pos += _horSpeed * deltaTime;
                    pos.y = yCoord;
                    // Position is computed with the vertical speed from before this frame's
                    // gravity step; gravity then lowers that speed by 9.81 per second.
                    _verticalSpeed -= deltaTime * 9.81f;
                    _cachedTransform.position = pos;
                    UpdateRotation();
                }
                else
                {
                    // The countdown runs only while the arrow is stuck; when it expires the arrow
                    // is freed and the timer is reset to five seconds for its next flight.
                    _backToPoolTimer -= deltaTime;
                    if (_backToPoolTimer < 0)
                    {
                        _backToPoolTimer = _poolTimerInitValue;
                        IsFree = true;
                        _initialized = false;
                        _cachedTransform.parent = _rootTransform;
                        _cachedTransform.position = Vector3.zero;
                    }
                }
            }
        }

        private void UpdateRotation()
        {
            _cachedTransform.rotation = Quaternion.LookRotation(new Vector3(_horSpeed.x, _verticalSpeed, _horSpeed.z),
                                                                new Vector3(0, _verticalSpeed, 0));
        }

        /// <summary>
        /// Removing the Rigidbody and disabling the collider stop the stuck arrow from colliding
        /// again, and parenting makes it follow the object it hit.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            _stopped = true;
            Destroy(GetComponent<Rigidbody>());
            GetComponent<Collider>().enabled = false;
            _cachedTransform.parent = collision.transform;
            var hitable = collision.gameObject.GetComponent<IHitable>();
            if (hitable != null)
            {
                hitable.Hit(BaseArrowItem, 1.0f);
            }
        }
    }
}
