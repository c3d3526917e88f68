/*
 * Drives a wild creature through idle, walk, run and death states, each polled every update
 * through the base state machine. The behaviour holds the BasicLifeForm it controls, and every
 * state reads and writes that shared object's health, worry, timers and navigation agent, so
 * transitions follow those values rather than events. Worry is the pivot: CalculateFear raises it
 * while the player is near and lowers it otherwise, OnHit adds to it, and crossing
 * ReactionLevelWorry sends the creature fleeing between waypoints. Every live state checks health
 * first, so death takes priority over any other transition.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.ZoneSystem;
using Assets.Scripts.Tools.FiniteStateMachine;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Behaviours
{
    public class BasicLifeFormBehavior : FiniteStateMachine
    {
        /// <summary>
        /// The controlled creature, taken from the shared MonoBehaviour given to the constructor;
        /// it is null when that object is not a BasicLifeForm, and every method here dereferences
        /// it.
        /// </summary>
        protected BasicLifeForm Lifeform;

        public BasicLifeFormBehavior(MonoBehaviour sharedParams) : base(sharedParams)
        {
            Lifeform = sharedParams as BasicLifeForm;
        }

        /// <summary>
        /// Entry point of the machine; subclasses override it to start in their own idle state.
        /// </summary>
        public virtual void Activate()
        {
            GoTo<BaseIdleState>();
        }

        public BasicLifeForm GetLifeform()
        {
            return Lifeform;
        }

        public virtual void CalculateFear()
        {
            // SqrDistanceToPlayer is a squared distance, so 100 means within 10 units; a dead
            // player never frightens anything.
            if (Lifeform.SqrDistanceToPlayer < 100 &&
                !Lifeform.Player.PlayerStatsController.IsDead)
            {
                Lifeform.Player.WorldInteractionController.UpdateNearAnimal(Lifeform.SqrDistanceToPlayer, Lifeform);
                // Worry climbs by one per second of exposure; the cap is checked before adding, so
                // it can end up to one frame's delta above MaxWorry.
                if (Lifeform.CurrentWorry < Lifeform.MaxWorry)
                {
                    Lifeform.CurrentWorry += Time.deltaTime;
                }
            }
            else if (Lifeform.CurrentWorry > 0)
            {
                // Away from the player worry decays at one per second and can dip just below zero
                // on the last frame.
                Lifeform.CurrentWorry -= Time.deltaTime;
            }
        }

        public virtual void OnHit(ItemBase item, float damageCoeff)
        {
            // Hits on a corpse change nothing, so health and worry stay frozen after death.
            if (CurrentState is BaseDeadState)
            {
                return;
            }
            float luck = Lifeform.Player.PlayerStatsController.Skills.UpgradableStats["Luck"].GetProgressToMax();
            // Random.Range with int bounds returns 0 to 99, so the bonus chance is 25 times luck
            // percent; for luck 0.4 that is 10 percent and the bonus is +2, turning a coefficient
            // of 1 into 3, so a 10-point item deals 30.
            if (Random.Range(0, 100) < 25 * luck)
            {
                damageCoeff += (luck * 5);
            }
            Lifeform.Health -= item.DamagePoints * damageCoeff;
            // Each hit adds 4 worry without clamping to MaxWorry, which can push the creature past
            // ReactionLevelWorry so it flees on its next update.
            Lifeform.CurrentWorry += 4;
        }

        public virtual void Move(PathTarget target)
        {
            Lifeform.NavigationAgent.GoToTarget(target);
        }

        public class BaseIdleState : BaseStateOfLifeForm
        {
            public override void Enter()
            {
                // Idle lasts five seconds of update time before the creature wanders off.
                Lifeform.WaitAnimationTime = 5;
                Lifeform.NavigationAgent.SetMoveSpeed(0);
                Lifeform.SetAnimationState("Idle");
            }

            public override void Update()
            {
                if (Lifeform.Health <= 0)
                {
                    GoTo<BaseDeadState>();
                    return;
                }

                Lifeform.UpdateSqrDistanceToPlayer();
                Behavior.CalculateFear();
                // Fear beats the idle countdown: a frightened creature flees even mid-wait.
                if (Lifeform.CurrentWorry > Lifeform.ReactionLevelWorry)
                {
                    GoTo<BaseRunState>();
                }
                else if (Lifeform.WaitAnimationTime > 0)
                {
                    Lifeform.WaitAnimationTime -= Time.deltaTime;
                }
                else
                {
                    GoTo<BaseWalkState>();
                }
            }

            public override void Exit()
            {
                // Points the agent at a waypoint on every exit, including into death, where
                // BaseDeadState then sets the speed to zero.
                Lifeform.NavigationAgent.GoToTarget(PathTarget.Waypoint);
            }
        }

        public class BaseWalkState : BaseStateOfLifeForm
        {
            public override void Enter()
            {
                Lifeform.NavigationAgent.SetMoveSpeed(Lifeform.WalkSpeed);
                Lifeform.SetAnimationState("Walk");
                Behavior.Move(PathTarget.Waypoint);
            }

            public override void Update()
            {
                if (Lifeform.Health <= 0)
                {
                    GoTo<BaseDeadState>();
                    return;
                }

                // A stuck walker gives up and idles; idle's Exit later requests a fresh waypoint.
                if (Lifeform.NavigationAgent.CheckIsStuck())
                {
                    GoTo<BaseIdleState>();
                    return;
                }

                Lifeform.UpdateSqrDistanceToPlayer();
                Behavior.CalculateFear();
                if (Lifeform.CurrentWorry > Lifeform.ReactionLevelWorry)
                {
                    GoTo<BaseRunState>();
                }
                else
                {
                    // Within 4 units of the waypoint counts as arrival, and the creature rests
                    // before choosing another.
                    if (Lifeform.NavigationAgent.GetRemainingDistance() < 4)
                    {
                        GoTo<BaseIdleState>();
                    }
                }
            }
        }

        public class BaseRunState : BaseStateOfLifeForm
        {
            public override void Enter()
            {
                Lifeform.NavigationAgent.SetMoveSpeed(Lifeform.RunSpeed);
                Lifeform.SetAnimationState("Run");
                Behavior.Move(PathTarget.Waypoint);
            }

            public override void Update()
            {
                if (Lifeform.Health <= 0)
                {
                    GoTo<BaseDeadState>();
                    return;
                }

                if (Lifeform.NavigationAgent.CheckIsStuck())
                {
                    // When stuck while fleeing the creature stays in run and only requests a new
                    // waypoint path.
                    Behavior.Move(PathTarget.Waypoint);
                    return;
                }

                Lifeform.UpdateSqrDistanceToPlayer();
                Behavior.CalculateFear();
                // Run ends at worry equal to ReactionLevelWorry, while idle and walk need strictly
                // more to start it, so a creature exactly at the level calms down.
                if (Lifeform.CurrentWorry <= Lifeform.ReactionLevelWorry)
                {
                    GoTo<BaseIdleState>();
                }
                else
                {
                    if (Lifeform.NavigationAgent.GetRemainingDistance() < 4)
                    {
                        // Reaching a waypoint mid-flight chains straight on to the next one
                        // instead of stopping.
                        Behavior.Move(PathTarget.Waypoint);
                    }
                }
            }
        }

        public class BaseDeadState : BaseStateOfLifeForm
        {
            public override void Enter()
            {
                Lifeform.NavigationAgent.SetMoveSpeed(0);
                Lifeform.DestroyLife();
                Lifeform.SetAnimationState("Death");
                Collider col = null;
                // The reward collider comes from the child holding AnimalColliderLink when
                // present, otherwise from the first collider GetComponentInChildren finds; with
                // neither, no dead reward is set.
                var colliderLink = StateParams.GetComponentInChildren<AnimalColliderLink>();
                if (colliderLink != null)
                {
                    col = colliderLink.GetComponent<Collider>();
                }
                // Fov is optional and only disabled when assigned.
                if (Lifeform.Fov != null)
                {
                    Lifeform.Fov.enabled = false;
                }
                if (col == null)
                {
                    col = StateParams.GetComponentInChildren<Collider>();
                }
                if (col != null)
                {
                    Lifeform.SetDeadReward(col, true);
                }
                if (!string.IsNullOrEmpty(Lifeform.DeadSound))
                {
                    Lifeform.PlaySound(Lifeform.DeadSound);
                }
                Lifeform.UpdateAchievements();

            }
        }
    }
}
