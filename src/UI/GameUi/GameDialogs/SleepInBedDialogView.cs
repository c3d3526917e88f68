using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    /// <summary>
    /// Opened by the bed: sleep puts the player to sleep at once, the way full tiredness does.
    /// </summary>
    public class SleepInBedDialogView : UiBaseDialogView
    {
        public GameObject SleepButton;
        public GameObject CloseButton;

        protected override void OnInitialize()
        {
            UIEventListener.Get(SleepButton).onClick += OnSleepClicked;
            UIEventListener.Get(CloseButton).onClick += go => Close();
        }

        private void OnSleepClicked(GameObject go)
        {
            // The Infection stat is the tiredness meter; at its maximum the player falls asleep.
            var tiredness = GameManager.LevelManager.Player.PlayerStatsController.Infection;
            tiredness.CurrentValue = tiredness.MaxValue;
            Close();
        }
    }
}
