/*
 * A turret that shoots its current target when the target lies within 30 degrees of the muzzle
 * effect's forward direction, playing muzzle particles and a looping gun sound for each shot. Init
 * turns ceiling turrets upside down. On death, it swaps to the broken model, sets the Destroyed
 * state and pushes and damages the player if they are within 4 units.
 */
using System.Collections;
using Assets.Scripts.Controllers.Characters.Behaviours;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics.Turret
{
    public class BunkerTurret : TurrelController
    {
        public GameObject TurelModel;
        public GameObject BrokenTurelModel;
        public GameObject FireEffect;
        public ParticleSystem Explosion;
        public ParticleSystem Fire1;
        public ParticleSystem Fire2;
        
        public float ExplosionForce;

        private PlayerViewController _targetPlayer;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            _targetPlayer = gameManager.LevelManager.Player;
            // Points the turret's up axis down for ceiling mounts and up otherwise.
            transform.rotation = Quaternion.FromToRotation(Vector3.up, Type == TurrelType.Ceiling ? Vector3.down : Vector3.up);
            // Replaces any inspector value with 1000.
            ExplosionForce = 1000;
        }

        protected override void AttackTarget(ImTarget currentTarget, float deltaTime)
        {
            // A shot is tried once every AttackDelay seconds. The timer resets even when the
            // target is outside the cone, so the next try is a full delay later.
            _attackTimer += deltaTime;
            if (_attackTimer >= AttackDelay)
            {
                _attackTimer = 0f;
                if (Vector3.Angle(FireEffect.transform.forward, currentTarget.CachedTransform.position - transform.position) < 30f)
                {
                    MakeShotEffect();

                    currentTarget.MakeDamage(_bulletItem, 0.1f);
                }
            }
        }

        public void MakeShotEffect()
        {
            StartCoroutine(AnimCoroutine());
        }

        /// <summary>
        /// The particles and sound run for one AttackDelay and then stop.
        /// </summary>
        protected IEnumerator AnimCoroutine()
        {
            Fire1.Play();
            Fire2.Play();
            SoundManager.Instance.PlayGameFxForced("machinegun_shot");
            yield return new WaitForSeconds(AttackDelay);
            SoundManager.Instance.StopGameFx("machinegun_shot");

            Fire1.Stop();
            Fire2.Stop();

            yield break;
        }

        protected override void Dead()
        {
            Fire1.Stop();
            Fire2.Stop();
            SoundManager.Instance.StopGameFx("machinegun_shot");

            Explosion.Play();
            SoundManager.Instance.PlayGameFxForced("explosion");

            TurelModel.SetActive(false);
            BrokenTurelModel.SetActive(true);
            // TurrelActivator checks this state and will not re-enable the turret afterwards.
            State = TurrelState.Destroyed;

            var dir = _targetPlayer.CachedTransform.position - transform.position;
            // A squared distance of 16 means the player is within 4 units.
            if (dir.sqrMagnitude <= 16)
            {
                _targetPlayer.PlayerMovementController.AddImpact(dir, ExplosionForce);
                _targetPlayer.MakeDamage(10f);
            }
        }
    }
}
