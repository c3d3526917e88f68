/*
 * Links BaseActivatedObject to the BunkerTurret on the same object. The starting activated state
 * mirrors whether the turret is Enabled, and each activation enables the turret (resetting
 * PatrolTimer to 6) or disables it. Once the turret is Destroyed, activations are ignored.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics.Turret
{
    public class TurrelActivator : BaseActivatedObject
    {
        private BunkerTurret _turrel;
        #region implemented abstract members of BaseActivatedObject

        protected override void OnInit()
        {
            base.OnInit();

            _turrel = GetComponent<BunkerTurret>();
            ActivatedState = _turrel.State == TurrelState.Enabled;
        }

        protected override void OnActivate()
        {
            if (_turrel.State == TurrelState.Destroyed)
                return;

            if (ActivatedState)
            {
                _turrel.PatrolTimer = 6f;
                _turrel.State = TurrelState.Enabled;
            }
            else
            {
                _turrel.State = TurrelState.Disabled;
            }
        }
        #endregion
    }
}
