/*
 * Binds each of the four stat views to a player stat at initialization and gives the oxygen view
 * the player itself. After that, each view updates on its own.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiPlayerLifeStatsView : UiBaseWidget
    {
        public UiChangingStatView HealthView;

        public UiChangingStatView HungerView;

        public UiChangingStatView ThirstView;

        public UiChangingStatView SleepView;

        public UiOxygenLevelView OxygenLevelView;

        protected override void OnInitialize()
        {
            PlayerViewController playerVC = GameManager.LevelManager.Player;
            HealthView.Init(playerVC.PlayerStatsController.Health);
            HungerView.Init(playerVC.PlayerStatsController.Hunger);
            ThirstView.Init(playerVC.PlayerStatsController.Thirst);
            // SleepView is bound to the Infection stat.
            SleepView.Init(playerVC.PlayerStatsController.Infection);

            OxygenLevelView.Init(playerVC);
        }
    }

}
