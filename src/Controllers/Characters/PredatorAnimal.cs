/*
 * Predator built on BasicLifeForm. Init wires up the animator, field of view, player reference,
 * navigation agent and a PredatorBehaviour, and each update runs the behaviour's current state.
 * The field of view is enabled only while the habitat's zone reports TrackPlayer, through a
 * subscription made in Init and removed in OnDestroy.
 */
using Assets.Scripts.Controllers.Characters.Behaviours;
using Assets.Scripts.Controllers.World.ZoneSystem;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Controllers.Characters
{
    using UnityEngine;

    public class PredatorAnimal : BasicLifeForm
    {
        [HideInInspector] public FieldOfView FieldOfView;

        public float DamagePerSec;
        public float DamageAnimTime;
        public string AttackSound;
        public float DamageTimer;
        public float IdleTime;

        /// <summary>
        /// Init takes the square root of this as the view radius, so the default 400 gives 20
        /// units.
        /// </summary>
        public float DefaultDistanceToAttack = 400f;
        private float _currentDistanceToAttack;

        protected override void OnUpdate()
        {
            if (Behaviour != null)
            {
                Behaviour.CurrentState.Update();
            }
        }

        public override void UpdateSqrDistanceToPlayer()
        {
			SqrDistanceToPlayer = (CachedTransform.position - Player.CachedTransform.position).sqrMagnitude;
        }

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Animator = GetComponent<Animator>();
            FieldOfView = GetComponent<FieldOfView>();
            FieldOfView.viewRadius = Mathf.Sqrt(DefaultDistanceToAttack);
            AnimationStates = new System.Collections.Generic.List<string>
            {
                "Idle",
                "Walk",
                "Run",
                "Attack",
                "Death"
            };
            CachedTransform = transform;
            Player = GameManager.LevelManager.Player;
            NavigationAgent = gameObject.GetComponent<NavigationAgent>();
            Behaviour = new PredatorBehaviour(this);

            NavigationAgent.Initialize(this);
            // Starts at squared 1000 (about 31.6 units) until the first UpdateSqrDistanceToPlayer
            // call.
            SqrDistanceToPlayer = 1000f;
            CurrentWorry = 0f;

			// Habitat must be set before Init, since the subscription reads it.
			Habitat.ZoneApi.OnStateChanged += OnNavigationZoneStateChanged;
		}

		private void OnNavigationZoneStateChanged(ZoneApi.NavZoneApiState navZoneApiState)
		{
			FieldOfView.enabled = navZoneApiState == ZoneApi.NavZoneApiState.TrackPlayer;
		}

		void OnDestroy()
		{
			if(Habitat.ZoneApi.OnStateChanged != null)
				Habitat.ZoneApi.OnStateChanged -= OnNavigationZoneStateChanged;
		}
    }
}
