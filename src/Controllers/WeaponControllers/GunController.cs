using System.Collections;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.WeaponControllers
{
    /// <summary>
    /// Component of a firearm's in-hand prefab: the muzzle effect and the reload timer.
    /// </summary>
    public class GunController : MonoBehaviour
    {
        public ParticleSystem ShotEffect;

        private PlayerViewController _player;

        public void Initialize(PlayerViewController player)
        {
            _player = player;
        }

        public void MakeShotEffect()
        {
            ShotEffect.Play();
        }

        /// <summary>
        /// Tells the player's equipment that the reload is over after the given seconds.
        /// </summary>
        public void ReloadWeapon(float seconds)
        {
            StartCoroutine(Reload(seconds));
        }

        private IEnumerator Reload(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            _player.PlayerEquipmentController.ReloadFinished();
        }
    }
}
