/*
 * Shows a fishing indicator whose sprite slides and changes tint with a position value, and hides
 * itself when the player goes under water.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;


namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiFishingWidget : UiBaseWidget
    {
        public UILabel DescrLabel;

        public UISprite PosSprite;

        public Color AcceptColor;

        public Color WrongColor;

        private Transform _spriteTransform;

        private PlayerViewController _playerViewController;

        private bool _isInitialized;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _playerViewController = GameManager.LevelManager.Player;

            // The widget starts hidden until other code enables it.
            Disable();
            _spriteTransform = PosSprite.gameObject.transform;
            _isInitialized = true;
        }

        public void SetSpritePos(float pos)
        {
            // Clamps pos to [-1, 1], then maps it to ±140 units and tints it by its distance from
            // center. A pos of -0.5 gives x = -70 and a colour halfway between AcceptColor and
            // WrongColor.
            if (pos < -1)
            {
                pos = -1;
            }
            if (pos > 1)
            {
                pos = 1;
            }

            _spriteTransform.localPosition = new Vector3(pos * 140, 0, 0);
            PosSprite.color = Color.Lerp(AcceptColor, WrongColor, Mathf.Abs(pos));
        }

        private void Update()
        {
            if (_isInitialized)
            {
                // Hides only while Root is active, so Disable is not repeated every frame under
                // water.
                if (_playerViewController.PlayerStatsController.IsUnderWater && Root.activeSelf)
                {
                    Disable();
                }
            }

        }
    }

}
