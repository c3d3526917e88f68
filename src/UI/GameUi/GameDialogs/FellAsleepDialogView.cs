using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    /// <summary>
    /// Shown while the player sleeps; waking up rests him, and the player wakes on the next frame.
    /// </summary>
    public class FellAsleepDialogView : UiBaseDialogView
    {
        public GameObject WakeUpButton;

        protected override void OnInitialize()
        {
            UIEventListener.Get(WakeUpButton).onClick += OnWakeUpClicked;
        }

        private void OnWakeUpClicked(GameObject go)
        {
            GameManager.LevelManager.Player.PlayerStatsController.Infection.CurrentValue = 0f;
            Close();
        }
    }
}
