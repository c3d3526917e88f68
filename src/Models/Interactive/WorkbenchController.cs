/*
 * Turns a carryable, hittable object into a crafting station. After Init, Update checks the
 * player's distance on a timer, first after 1 second and then every 2 seconds. It registers this
 * bench with the player within 3 units and unregisters it otherwise. Use opens the crafting panel,
 * and IsUsing reports true.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class WorkbenchController : SimpleMoveableHitable, IInitializable, IBaseInteractive
    {
        private Transform _cachedTransform;
        private PlayerViewController _pvc;
        private float _updateTimer;

        private bool _isInitialized = false;

        public void Init(GameManager gameManager)
        {
            // Runs the parent setup first, which sets _gameManager used on the next line.
            base.Init(gameManager);
            _cachedTransform = transform;
            _pvc = _gameManager.LevelManager.Player;
            _updateTimer = 1f;
            _isInitialized = true;
        }

        private void Update()
        {
            if (!_isInitialized)
                return;

            if (_updateTimer > 0)
            {
                _updateTimer -= Time.deltaTime;
            } else
            {
                // A squared distance under 9 means closer than 3 units, with no square root
                // needed.
                if ((_pvc.CachedTransform.position - _cachedTransform.position).sqrMagnitude < 9)
                {
                    _pvc.SetWorkbench(this);
                } else
                {
                    _pvc.UnsetWorkbench(this);
                }

                // Later checks run every 2 seconds, so a player walking in or out is noticed with
                // up to that delay.
                _updateTimer = 2f;
            }
        }

        public bool Use(PlayerViewController pvc = null)
        {
            _pvc.PlayerUiController.GameScreenView.CraftPanel.Show();

            return true;
        }

        public bool IsUsing()
        {
            return true;
        }
    }
}
