/*
 * Drives a turret that, once initialized, aims each frame at the first target its FieldOfView
 * reports, and otherwise turns toward a random nearby point every few seconds. Aiming uses
 * one-second DOTween rotations of Body and Gun. Their reference up flips between world up and down
 * by Type. Damage arrives through Hit and drains CurrentLifePoints until Dead is called.
 * Attacking, death handling and the ammo item are virtual hooks for subclasses. Update does
 * nothing until Init has cached the field of view and ammo item and filled the life points.
 */
using Assets.Scripts.Controllers.Characters.Behaviours;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics.Turret
{
    using static Assets.Scripts.Models.FactoryManager;
    /// <summary>
    /// Skeleton for turrel objects
    /// </summary>
    [RequireComponent(typeof(FieldOfView))]
    public class TurrelController : MonoBehaviour, IHitable, IInitializable
    {
        /// <summary>
        /// Gun for rotation
        /// </summary>
        public Transform Gun;
        /// <summary>
        /// body - local Y axe is direction
        /// </summary>
        public Transform Body;
        /// <summary>
        /// Only Enabled turrets aim or patrol in Update, and Hit ignores damage once the state is
        /// Destroyed.
        /// </summary>
        public TurrelState State;
        /// <summary>
        /// A Floor turret aims and patrols with world up as its reference; every other type uses
        /// world down.
        /// </summary>
        public TurrelType Type;

        public float MaxLifePoints;
        public float CurrentLifePoints;
        public float AttackDelay;

        protected ItemBase _bulletItem;
        protected FieldOfView _fieldOfView;
        protected float _attackTimer;
        protected bool _initialized;
        protected Vector3 _currentTarget;
        protected Vector3 _dir;
        protected GameManager _gameManager;

        [HideInInspector]
        public float PatrolTimer = 6f;

        /// <summary>
        /// The initialized flag is set last, so Update starts working only after the manager, ammo
        /// item and field of view are cached and life is refilled to the maximum.
        /// </summary>
        public virtual void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _bulletItem = GetAmmoItem();
            _fieldOfView = GetComponent<FieldOfView>();
            CurrentLifePoints = MaxLifePoints;

            _initialized = true;
        }

        void Update()
        {
            if (_initialized)
            {
                if (State == TurrelState.Enabled)
                {
                    float attackDeltaTime = Time.deltaTime;
                    // While a target is reported the patrol timer is not advanced, so targets
                    // always take priority over patrolling.
                    var currentTarget = _fieldOfView.GetFistAvalivleTarget();
                    if (currentTarget != null)
                    {
                        LookAt(currentTarget.CachedTransform.position);
                        AttackTarget(currentTarget, attackDeltaTime);
                    }
                    else
                    {
                        PatrolTimer -= attackDeltaTime;
                        if (PatrolTimer <= 0)
                        {
                            PatrolTimer = Random.Range(3.0f, 5.0f);
                            LookAt(Body.position + GetRandomPatrolPoint());
                        }
                    }
                }
            }
        }

        protected virtual void AttackTarget(ImTarget currentTarget, float deltaTime)
        {
        }

        /// <summary>
        /// Update calls this every frame while a target is seen, starting fresh one-second tweens
        /// on each call.
        /// </summary>
        protected virtual void LookAt(Vector3 target)
        {
            //rotate Line Of Sight to current target
            _currentTarget = target;
            Body.DOLookAt(_currentTarget, 1, AxisConstraint.Y, (Type == TurrelType.Floor) ? Vector3.up : Vector3.down);
            _dir = _currentTarget - Gun.position;
            // The gun keeps its local x and y angles and tilts on z by the angle between the
            // reference up and the gun-to-target vector: for a Floor turret a target level with
            // the gun gives 90 degrees, one straight above gives 0.
            Gun.DOLocalRotate(new Vector3(Gun.localEulerAngles.x, Gun.localEulerAngles.y, Vector3.Angle((Type == TurrelType.Floor) ? Vector3.up : Vector3.down, _dir)), 1);
        }

        /// <summary>
        /// func returns random point in hemisphere relative to body transform
        /// </summary>
        protected virtual Vector3 GetRandomPatrolPoint()
        {
            // A random point within radius 3; afterwards only the sign of y is forced to the
            // mounted side, so x and z stay as drawn.
            Vector3 rndDir = Random.insideUnitSphere * 3;
            // Example: (1, -2, 0.5) becomes (1, 2, 0.5) for a Floor turret and stays unchanged for
            // any other type.
            rndDir.y =
                (Type == TurrelType.Floor)
                    //align up
                    ? (rndDir.y > 0)
                        ? rndDir.y
                        : -rndDir.y
                    //align down
                    : (rndDir.y < 0)
                        ? rndDir.y
                        : -rndDir.y;
            return rndDir;
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            if (State != TurrelState.Destroyed)
            {
                // Damage is the item's DamagePoints times the coefficient; life is clamped at 0
                // before Dead runs.
                CurrentLifePoints = CurrentLifePoints - item.DamagePoints * damageCoeff;
                if (CurrentLifePoints <= 0)
                {
                    CurrentLifePoints = 0;
                    Dead();
                }
            }
        }

        protected virtual void Dead()
        {
        }

        #region IHitable implementation

        public MaterialType GetMaterialType()
        {
            return MaterialType.Iron;
        }

        public void SetMaxHp(float newHp)
        {
            // The new maximum is cut to a whole number, 7.9 becoming 7, and current life points
            // are left as they are.
            MaxLifePoints = (int) newHp;
        }

        public float GetMaxHp()
        {
            return MaxLifePoints;
        }

        public float GetHp()
        {
            return CurrentLifePoints;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        #endregion

        void OnDrawGizmosSelected()
        {
            // Before the first LookAt the target is still the zero vector, so nothing is drawn.
            if (_currentTarget != Vector3.zero)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(_currentTarget, 0.2f);
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(Gun.position, (Gun.position + (Gun.forward * 3)));
                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(Body.position, _currentTarget);
            }
        }

        void OnDestroy()
        {
            StopAllCoroutines();
        }

        protected virtual ItemBase GetAmmoItem()
        {
            return ItemBasePool.GetItem("ammo_pistol");
        }
    }
}
