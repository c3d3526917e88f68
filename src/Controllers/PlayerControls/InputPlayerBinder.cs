using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using UnityEngine;

namespace Assets.Scripts.Controllers.PlayerControls
{
    /// <summary>
    /// Click handlers of the HUD buttons, bound by the HUD views.
    /// </summary>
    public class InputPlayerBinder
    {
        /// <summary>
        /// Upward speed of a jump; the move's constant gravity of 9.81 takes its part, so the
        /// player rises at about 4 and jumps about 0.9 high.
        /// </summary>
        private const float JumpSpeed = 14f;

        private PlayerViewController _player;

        public InputPlayerBinder(GameManager gameManager)
        {
            _player = gameManager.LevelManager.Player;
        }

        public void ReloadButtonClicked(GameObject go)
        {
            _player.PlayerEquipmentController.ReloadClicked();
        }

        public void AutoAimButtonClicked(GameObject go)
        {
            bool newMode = !_player.WorldInteractionController.AutoAimMode;
            _player.SetAutoAimMode(newMode);
            EventBus.Instance.Publish(Topic.OnSetAutoAimMode, new AutoAimModeMessage(newMode));
        }

        public void InventoryButtonClicked(GameObject go)
        {
            _player.PlayerUiController.GameScreenView.PlayerPanel.Show();
        }

        public void CraftButtonClicked(GameObject go)
        {
            _player.PlayerUiController.GameScreenView.CraftPanel.Show();
        }

        public void AttackButtonClicked(GameObject go)
        {
            _player.PlayerEquipmentController.AttackClicked();
        }

        /// <summary>
        /// A press longer than a second is a long tap; the world interaction decides it.
        /// </summary>
        public void UseButtonPressed(GameObject go, bool isPressed)
        {
            _player.WorldInteractionController.ChangeUseButtonState(isPressed);
        }

        public void GetItemFromGroundButtonClicked(GameObject go)
        {
            _player.WorldInteractionController.GetItemFromGroundButtonClicked();
        }

        public void JumpButtonClicked(GameObject go)
        {
            if (_player.PlayerMovementController.CharacterController.isGrounded)
            {
                _player.PlayerMovementController.OnPlayerJump(JumpSpeed);
            }
        }

        public void RunButtonClicked(GameObject go)
        {
            _player.PlayerMovementController.SetRunMode(!_player.PlayerMovementController.RunMode);
        }
    }
}
