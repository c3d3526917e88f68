/*
 * Specialises the creature state machine into a predator that patrols, then chases and attacks the
 * player instead of fleeing. States reach the shared worry, distance and timers through the
 * PredatorAnimal this behaviour wraps, casting the owning machine to PredatorBehaviour in
 * Initialize. The habitat zone's navigation state gates everything: with None the patrol states
 * freeze, only TrackPlayer lets idle and walk measure the player, and leaving TrackPlayer ends a
 * chase. Worry above ReactionLevelWorry moves idle or walk into run, run into attack within
 * squared distance 10, and attack back to run or walk.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.ZoneSystem;
using Assets.Scripts.Tools.FiniteStateMachine;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Behaviours
{
    public class PredatorBehaviour : BasicLifeFormBehavior
    {
        /// <summary>
        /// Countdown that spaces worry increases one second apart; it starts at 1 and is not reset
        /// when the player leaves, so a later sighting resumes where it stopped.
        /// </summary>
        private float _timer;
        /// <summary>
        /// Same object as Lifeform, typed as PredatorAnimal; null if the shared object is another
        /// kind.
        /// </summary>
        protected PredatorAnimal Predator;

        public PredatorBehaviour(MonoBehaviour sharedParams) : base(sharedParams)
        {
            Predator = sharedParams as PredatorAnimal;
            _timer = 1;
        }

        public ZoneApi.NavZoneApiState ZoneState
        {
            get { return Predator.Habitat.ZoneApi.State; }
        }
        
        public override void Activate()
        {
            GoTo<PredatorIdleState>();
        }

        public override void CalculateFear()
        {
            // Fear needs three things at once: squared distance below DefaultDistanceToAttack,
            // which is therefore a squared value too, a living player, and at least one target
            // detected by the field of view.
            if (Predator.SqrDistanceToPlayer < Predator.DefaultDistanceToAttack &&
                !Predator.Player.PlayerStatsController.IsDead &&
                Predator.FieldOfView.DetectedTargetsList.Count > 0)
            {
                Predator.Player.WorldInteractionController.UpdateNearAnimal(Predator.SqrDistanceToPlayer, Predator);
                if (Predator.CurrentWorry < Predator.MaxWorry)
                {
                    // Worry rises in steps of half MaxWorry once per second, so with MaxWorry 10
                    // it reaches 5 after about a second and 10 after about two.
                    if (_timer > 0)
                    {
                        _timer -= Time.deltaTime;
                    }
                    else
                    {
                        _timer = 1;
                        Predator.CurrentWorry += Predator.MaxWorry / 2;
                    }
                }
            }
            else if (Predator.CurrentWorry > 0)
            {
                Predator.CurrentWorry -= Time.deltaTime;
            }
        }

        public override void Move(PathTarget target)
        {
            Predator.NavigationAgent.GoToTarget(target);
        }

        /// <summary>
        /// Called every frame in attack: the predator faces the player and counts DamageTimer down;
        /// each time it reaches zero it resets to DamageAnimTime and deals DamagePerSec once, so
        /// with DamageAnimTime 1.5 the player is hit every 1.5 seconds. DamageTimer is not reset on
        /// entering attack, so the first hit comes when its leftover value runs out.
        /// </summary>
        private void DamagePlayer()
        {
            Predator.CachedTransform.LookAt(Predator.Player.CachedTransform);
            Predator.DamageTimer -= Time.deltaTime;
            if (Predator.DamageTimer <= 0)
            {
                Predator.DamageTimer = Predator.DamageAnimTime;
                if (!string.IsNullOrEmpty(Predator.AttackSound))
                {
                    Predator.PlaySound(Predator.AttackSound);
                }
                Predator.Player.MakeDamage(Predator.DamagePerSec);
            }
        }

        public class PredatorIdleState : BaseIdleState
        {
            private PredatorBehaviour _behavior;
            private PredatorAnimal _animal;

            public override void Initialize()
            {
                base.Initialize();
                // The cast requires the owning machine to be a PredatorBehaviour.
                _behavior = (PredatorBehaviour)Fsm;
                _animal = _behavior.Predator;
            }

            public override void Enter()
            {
                // Rest time comes from the animal's IdleTime instead of the base five seconds.
                _animal.WaitAnimationTime = _animal.IdleTime;
                Lifeform.NavigationAgent.SetMoveSpeed(0);
                _animal.SetAnimationState("Idle");
            }

            public override void Update()
            {

                // With no zone state the predator holds its state entirely, skipping even the
                // health check.
                if (_behavior.ZoneState == ZoneApi.NavZoneApiState.None)
                {
                    return;
                }

                if (_animal.Health <= 0)
                {
                    GoTo<BaseDeadState>();
                    return;
                }

                // Outside TrackPlayer, distance and worry are not recomputed, so the decisions
                // below use the last stored values.
                if (_behavior.ZoneState == ZoneApi.NavZoneApiState.TrackPlayer)
                {
                    _animal.UpdateSqrDistanceToPlayer();
                    _behavior.CalculateFear();
                }
                if (_animal.CurrentWorry > _animal.ReactionLevelWorry)
                {
                    // Squared 4 means within 2 units: close enough to attack straight from rest.
                    if (_animal.SqrDistanceToPlayer < 4)
                    {
                        GoTo<PredatorAttackState>();
                    }
                    else
                    {
                        GoTo<PredatorRunState>();
                    }
                }
                else if (_animal.WaitAnimationTime > 0)
                {
                    _animal.WaitAnimationTime -= Time.deltaTime;
                }
                else
                {
                    GoTo<PredatorWalkState>();
                }
            }
        }

        public class PredatorWalkState : BaseWalkState
        {
            private PredatorBehaviour _behavior;
            private PredatorAnimal _animal;

            public override void Initialize()
            {
                base.Initialize();
                _behavior = (PredatorBehaviour)Fsm;
                _animal = _behavior.Predator;
            }

            public override void Enter()
            {
                Lifeform.NavigationAgent.SetMoveSpeed(Lifeform.WalkSpeed);
                _animal.NavigationAgent.GoToTarget(PathTarget.Waypoint);
                _animal.SetAnimationState("Walk");
            }

            public override void Update()
            {
                if (_behavior.ZoneState == ZoneApi.NavZoneApiState.None)
                {
                    return;
                }

                if (_animal.Health <= 0)
                {
                    GoTo<BaseDeadState>();
                    return;
                }

                if (_animal.NavigationAgent.CheckIsStuck())
                {
                    GoTo<PredatorIdleState>();
                    return;
                }
                
                if (_behavior.ZoneState == ZoneApi.NavZoneApiState.TrackPlayer)
                {
                    _animal.UpdateSqrDistanceToPlayer();
                    _behavior.CalculateFear();
                }

                // Arrival is tested before worry, so a predator reaching its waypoint idles first
                // and lets idle choose between attacking and chasing.
                if (_animal.NavigationAgent.GetRemainingDistance() < 4)
                {
                    GoTo<PredatorIdleState>();
                }
                else if (_animal.CurrentWorry > _animal.ReactionLevelWorry)
                {
                    GoTo<PredatorRunState>();
                }
            }
        }

        public class PredatorRunState : BaseRunState
        {
            private PredatorBehaviour _behavior;
            private PredatorAnimal _animal;
            private float _lastPathCheckTime;

            public override void Initialize()
            {
                base.Initialize();
                _behavior = (PredatorBehaviour)Fsm;
                _animal = _behavior.Predator;
            }
            
            public override void Enter()
            {
                _animal.NavigationAgent.SetMoveSpeed(_animal.RunSpeed);
                _animal.NavigationAgent.GoToTarget(PathTarget.Player);
                _animal.SetAnimationState("Run");
            }

            public override void Update()
            {
                if (_animal.Health <= 0)
                {
                    GoTo<BaseDeadState>();
                    return;
                }

                // Leaving the tracking zone ends the chase and clears worry so idle or walk will
                // not restart it at once.
                if (_behavior.ZoneState != ZoneApi.NavZoneApiState.TrackPlayer)
                {
                    GoTo<PredatorWalkState>();
                    _animal.CurrentWorry = 0;
                    return;
                }
                
                _animal.UpdateSqrDistanceToPlayer();
                _behavior.CalculateFear();
                // The chase ends only below ReactionLevelWorry; exactly at it, the predator keeps
                // running.
                if (_animal.CurrentWorry < _animal.ReactionLevelWorry)
                {
                    GoTo<PredatorWalkState>();
                }
                else
                {
                    // Squared 10 is about 3.16 units, wider than the 2 used from idle, so a
                    // predator starts attacking only up close but keeps attacking a little farther
                    // out.
                    if (_animal.SqrDistanceToPlayer <= 10)
                    {
                        GoTo<PredatorAttackState>();
                    }
                    else if (Time.time - _lastPathCheckTime >= 1)
                    {
                        _lastPathCheckTime = Time.time;
                        _behavior.Move(PathTarget.Player);
                    }
                }
            }
        }

        /// <summary>
        /// Built on FsmBaseState rather than a creature state, and unlike run it never consults
        /// ZoneState.
        /// </summary>
        public class PredatorAttackState : FsmBaseState
        {
            private PredatorBehaviour _behavior;
            private PredatorAnimal _animal;

            public override void Initialize()
            {
                base.Initialize();
                _behavior = (PredatorBehaviour)Fsm;
                _animal = _behavior.Predator;
            }
            
            public override void Enter()
            {
                _animal.NavigationAgent.SetMoveSpeed(0);
                _animal.SetAnimationState("Attack");
            }

            public override void Update()
            {
                if (_animal.Health <= 0)
                {
                    GoTo<BaseDeadState>();
                    return;
                }

                _animal.UpdateSqrDistanceToPlayer();
                _behavior.CalculateFear();
                if (_animal.CurrentWorry < _animal.ReactionLevelWorry)
                {
                    GoTo<PredatorWalkState>();
                    return;
                }
                
                // Beyond squared 10 the player has slipped away and the chase resumes; otherwise
                // damage keeps ticking.
                if (_animal.SqrDistanceToPlayer > 10)
                {
                    GoTo<PredatorRunState>();
                }
                else
                {
                    _behavior.DamagePlayer();
                }
            }
        }
    }
}
