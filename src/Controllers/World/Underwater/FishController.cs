/*
 * Moves a fish in straight horizontal legs while it is marked busy, holds it at the world origin
 * otherwise, and turns it into a pickable food item once its health drops below zero. Each leg
 * gets a random direction and length and is shortened in front of colliders. If the end point sits
 * too close to something below, the leg is reversed once. The fish then walks it by linear
 * interpolation at 1.5 units per second. While busy it also tracks its squared distance to the
 * player's fishing rod in the water. Initialize must run first, since movement and death read the
 * cached player and transform.
 */
using Assets.Scripts.Controllers.Characters.Behaviours;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using static Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Underwater
{
    public class FishController : MonoBehaviour, IHitable
    {
        #region private (unity) fields

        PlayerViewController _pvc;
        Transform _cachedTransform;

        #endregion
        #region private fields

        private bool _isBusy;
        private Vector3 _targetPoint;
        private Vector3 _startPoint;
        private Vector3 _travelDirection;

        private float _travelTime;
        private float _travelTimeFull;
        private float _travelSpeed;
        /// <summary>
        /// Fraction of the current leg already covered; 1 or more makes the next busy Update plan a
        /// new leg.
        /// </summary>
        private float _interPoint;
        private float _travelRange;
        private float _fishHp;
        private float _fishMaxHp;

        #endregion

        public bool IsDead { get; set; }
        public bool NeedToBeFree { get; set; }

        /// <summary>
        /// Squared distance to the rod's last in-water position, refreshed each busy frame, or a
        /// fixed 1000 when the held item is not a rod.
        /// </summary>
        public float SqrDistToFishingRod { get; set; }


        public void Initialize(GameManager gameManager)
        {
            _pvc = gameManager.LevelManager.Player;
            _cachedTransform = transform;
            GetComponent<Animation>().Play();
            // Starting at 1 makes the first busy frame plan a leg at once instead of interpolating
            // between unset points.
            _interPoint = 1f;
            _travelSpeed = 1.5f;
            _fishMaxHp = 8;
            _fishHp = _fishMaxHp;
        }


        public bool IsFarFromPlayer()
        {
            // 900 is 30 squared, so this is true beyond 30 units from the player.
            return ((_pvc.CachedTransform.position - _cachedTransform.position).sqrMagnitude > 900);
        }

        public void SetBusy(bool isBusy)
        {
            _isBusy = isBusy;
        }
        public void Hit(ItemBase weapon, float damageCoeff)
        {
            _fishHp -= weapon.DamagePoints*damageCoeff;

            // Only health strictly below zero kills, so a fish at exactly 0 stays alive; the
            // IsDead check keeps OnDeath from running twice.
            if (_fishHp < 0 && !IsDead)
            {
                OnDeath();
            }
        }

        #region IHitable implementation

        public MaterialType GetMaterialType()
        {
            return MaterialType.Meat;
        }

        public void SetMaxHp(float newHp)
        {
            // This replaces the current health, not _fishMaxHp, which GetMaxHp keeps reporting as
            // 8.
            _fishHp = newHp;
        }

        public float GetMaxHp()
        {
            return _fishMaxHp;
        }

        public float GetHp()
        {
            return _fishHp;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        #endregion

        #region unity editor methods

        void Update()
        {
            if (IsDead)
            {
                return;
            }
            // Health can also go below zero outside Hit, for example through SetMaxHp, so death is
            // checked every frame as well.
            if (_fishHp < 0 && !IsDead)
            {
                OnDeath();
                return;
            }
            if (_isBusy)
            {
                if (_interPoint >= 1)
                {
                    RecalculateMovement();
                }
                else
                {
                    _travelTime += Time.deltaTime;
                    _interPoint = _travelTime / _travelTimeFull;
                    // Lerp clamps the fraction at 1, so a frame that overshoots still ends exactly
                    // on the target point.
                    _cachedTransform.position = Vector3.Lerp(_startPoint, _targetPoint, _interPoint);
                }

                RecalculateDistToFishingRod();
            }
            else
            {
                _cachedTransform.position = Vector3.zero;
            }
        }

        private void RecalculateDistToFishingRod()
        {
            var rodItemController = _pvc.PlayerEquipmentController.GetCurrentItemController() as RodItemController;
            if (rodItemController != null)
            {
                SqrDistToFishingRod = (rodItemController.PrevInWaterPos - _cachedTransform.position).sqrMagnitude;    
            }
            else
            {
                SqrDistToFishingRod = 1000;
            }
        }


        /// <summary>
        /// this method calculates movement strait for fish 
        /// </summary>
        void RecalculateMovement()
        {
            _startPoint = _cachedTransform.position;
            CalculateTargetPoint(Vector3.zero);
            // If a collider lies within 1.5 units below the end point, the direction is mirrored
            // and a new leg drawn; that second leg is kept without checking its depth.
            if (!IsAcceptableDepth(_targetPoint))
            {
                CalculateTargetPoint(GetNewDirection(_travelDirection));
            }
            _interPoint = 0;
            _travelTime = 0;
            // Leg time is length over speed: a 7.5-unit leg takes 5 seconds. A zero-length leg
            // gives 0 here, so the next frame's ratio is infinite, Lerp clamps, and the frame
            // after that plans again.
            _travelTimeFull = _travelRange/_travelSpeed;
            _cachedTransform.forward = _travelDirection;
        }

        private void CalculateTargetPoint(Vector3 direction)
        {
            if (direction == Vector3.zero)
            {
                // A random direction on the horizontal plane, normalized so the leg length stays
                // in world units.
                var dir = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
                direction = dir.normalized;
            }
            _travelDirection = direction;
            var ray = new Ray(_startPoint, direction);
            // A leg is 5 to 10 units, cut short 0.2 units before any collider the ray hits so the
            // fish stops before it; a collider closer than that gives no leg.
            _travelRange = Random.Range(5f, 10f);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, _travelRange))
            {
                _travelRange = Mathf.Max(0f, (hit.point - _startPoint).magnitude - 0.2f);
            }
            _targetPoint = _startPoint + direction*_travelRange;
        }


        private bool IsAcceptableDepth(Vector3 pos)
        {
            var ray = new Ray(pos, Vector3.down);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1.5f))
            {
                return false;
            }
            return true;
        }



        private Vector3 GetNewDirection(Vector3 currDir)
        {
            // Only the horizontal part is reversed: (0.6, 0, -0.8) becomes (-0.6, 0, 0.8).
            currDir.x = -currDir.x;
            currDir.z = -currDir.z;
            return currDir;
        }

        private void OnDeath()
        {
            GetComponent<Animation>().Stop();
            var targetRotation = _cachedTransform.localEulerAngles;
            targetRotation.z = 90;

            _cachedTransform.localEulerAngles = targetRotation;
            // The fish object itself becomes a world item holding raw_sea_bream and is registered
            // with the world object pool; IsDead is set last and stops Update.
            WorldItem worldItem = gameObject.AddComponent<WorldItem>();
            worldItem.Init(_pvc.GameManager, ItemHolderFactory.GetItem("raw_sea_bream", 1, 1));
            WorldObjectsPool.AddWorldItem(worldItem);
            IsDead = true;
        }

        public void SetPosition(Vector3 fishPos)
        {
            transform.position = fishPos;
            // The old leg's start point no longer matches, so a busy fish plans a new leg from
            // where it was placed.
            if (_isBusy)
            {
                RecalculateMovement();
            }
        }

        #endregion
    }
}
