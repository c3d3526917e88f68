using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    /// <summary>
    /// Shown after the death animation; respawn brings the player back with full health.
    /// </summary>
    public class AfterDeathDialogView : UiBaseDialogView
    {
        public GameObject RespawnButton;

        protected override void OnInitialize()
        {
            UIEventListener.Get(RespawnButton).onClick += OnRespawnClicked;
        }

        /// <summary>
        /// Within the respawn cooldown the player is not moved and comes back where he fell.
        /// </summary>
        private void OnRespawnClicked(GameObject go)
        {
            var player = GameManager.LevelManager.Player;
            var stats = player.PlayerStatsController;
            player.PlayerMovementController.RespawnController.Respawn();
            stats.Health.CurrentValue = stats.Health.MaxValue;
            stats.IsDead = false;
            player.PlayerMovementController.Locked = false;
            player.PlayerUiController.GameScreenView.SwitchToPreviousScreenMode();
            player.PlayerCameraFxController.ShowRespawnAnimation();
            Close();
        }
    }
}
