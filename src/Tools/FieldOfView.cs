/*
 * Tracks which targets this object can currently see. Init subscribes to the target manager's list
 * changes and filters that list into Targets, keeping live targets of the chosen type. It then
 * starts a coroutine that checks once per second. Each check adds targets that are inside the view
 * cone and radius to DetectedTargetsList. It drops entries that are dead, outside the cone, or not
 * the first thing a raycast hits. OnDestroy stops the coroutine and unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.Behaviours;
using Assets.Scripts.Controllers.MainManagers;
using UnityEngine;
using Assets.Scripts.Controllers.World.Base;

namespace Assets.Scripts.Tools
{
    public class FieldOfView : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Init clears and refills this list without creating it, so it must already be assigned.
        /// </summary>
        public List<ImTarget> Targets;
        public List<ImTarget> DetectedTargetsList = new List<ImTarget>();

        public TargetType TargetType = TargetType.All;
        public float viewRadius;
        [Range(0, 360)]public float viewAngle;

        private Coroutine _findTarget;
        private TargetManager _targetManager;

        public void Init( GameManager gameManager )
        {
            _targetManager = gameManager.LevelManager.TargetManager;
            _targetManager.OnTargetListChange += OnTargetListChanged;

            FindSupportedTargets(_targetManager.Targets);

            // The wait comes before each check, so the first check runs one second after Init.
            _findTarget = StartCoroutine("FindTargetsWithDelay", 1f);
        }

        IEnumerator FindTargetsWithDelay(float delay)
        {
            while (true)
            {
                yield return new WaitForSeconds(delay);

                FindVisibleTargets();
            }
        }

        void FindVisibleTargets()
        {
            // Adding needs only the cone and radius test. A target that is in view but hidden
            // behind another collider is therefore added here and removed again by the raycast
            // below in the same pass.
            for (int i = 0; i < Targets.Count; i++)
            {
                var target = Targets[i];
                if (target == null) continue;

                Vector3 dirToTarget = ( target.GetTargetCenter() - transform.position ).normalized;

                if (TargetInView(target.CachedTransform, dirToTarget))
                {
                    // Targets is refreshed only on list changes, so it can still hold targets that
                    // have died since then.
                    if (!DetectedTargetsList.Contains(target) && target.IsAlive())
                    {
                        DetectedTargetsList.Add(target);
                    }
                }
            }

            DetectedTargetsList.RemoveAll(target =>
            {
                if (target == null) return true;

                Vector3 dirToTarget = ( target.GetTargetCenter() - transform.position ).normalized;

                return !target.IsAlive() ||
                       !SeeTarget(target.CachedTransform, dirToTarget) ||
                       !TargetInView(target.CachedTransform, dirToTarget);
            });
        }

        private bool SeeTarget( Transform target, Vector3 dirToTarget )
        {
            RaycastHit hit;

            // The ray has no length limit and reports only the first collider hit. A target counts
            // as seen only if that collider sits on the target's own transform, so a hit on one of
            // its child colliders does not count.
            if( Physics.Raycast( new Ray(transform.position, dirToTarget), out hit ) )
            {
                if (hit.collider.gameObject.transform.GetInstanceID() == target.GetInstanceID())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a flat unit vector measured from +Z toward +X. For example, 90 degrees gives (1,
        /// 0, 0). For a local angle, the object's yaw is added first: yaw 30 plus 60 also gives (1,
        /// 0, 0).
        /// </summary>
        public Vector3 DirFromAngle(float angleInDegrees, bool angleIsGlobal)
        {
            if (!angleIsGlobal)
            {
                angleInDegrees += transform.eulerAngles.y;
            }
            return new Vector3(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0, Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));
        }

        /// <summary>
        /// Returns the earliest live entry in detection order, or null if there is none.
        /// </summary>
        public ImTarget GetFistAvalivleTarget()
        {
            foreach (var imTarget in DetectedTargetsList)
            {
                if (imTarget != null && imTarget.IsAlive())
                {
                    return imTarget;
                }
            }

            return null;
        }

        private bool TargetInView(Transform target, Vector3 dirToTarget)
        {
            // The angle may be up to half of viewAngle, so 90 means within 45° on either side and
            // 360 sees straight behind too. The distance is measured to the target's pivot, not to
            // its center.
            return Vector3.Angle(transform.forward, dirToTarget) <= viewAngle / 2 &&
                   Vector3.Distance(transform.position, target.position) <= viewRadius;
        }

        private bool CheckTargetType(ImTarget target)
        {
            return TargetType == TargetType.All || target.TargetType == TargetType;
        }

        private void OnTargetListChanged( List<ImTarget> targetsList )
        {
            FindSupportedTargets(targetsList);
        }

        private void FindSupportedTargets(List<ImTarget> targetsList)
        {
            // The list is cleared and refilled in place rather than replaced, so references to it
            // stay valid.
            Targets.Clear();

            foreach (var target in targetsList)
            {
                if (target != null && target.IsAlive() && CheckTargetType(target))
                {
                    Targets.Add(target);
                }
            }
        }

        private void OnDestroy()
        {
            // Both guards cover an object destroyed before Init ran.
            if (_findTarget != null)
            {
                StopCoroutine(_findTarget);
            }

            if (_targetManager != null)
            {
                _targetManager.OnTargetListChange -= OnTargetListChanged;
            }
        }
    }
}
