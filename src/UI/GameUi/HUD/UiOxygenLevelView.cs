/*
 * Shows the player's oxygen as text and a fill bar only while the level is below 100, polling the
 * stat every frame after Init.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiOxygenLevelView : UnityEngine.MonoBehaviour
    {
        public UnityEngine.GameObject RootObj;

        public UILabel O2LevelLabel;

        public UISprite StateSprite;

        private PlayerViewController _playerViewController;

        private bool _enabled;

        public void Init(PlayerViewController playerVC)
        {
            _playerViewController = playerVC;
            _enabled = false;
            RootObj.SetActive(false);
        }

        private void Update()
        {
            if (_playerViewController == null)
            {
                return;
            }

            var o2LevelStat = _playerViewController.PlayerStatsController.O2Level;

            // The threshold is the absolute value 100, not MaxValue.
            if (o2LevelStat.CurrentValue < 100.0f)
            {
                // _enabled mirrors RootObj's state, so SetActive runs only when that state changes
                // rather than every frame.
                if (!_enabled)
                {
                    _enabled = true;
                    RootObj.SetActive(true);
                }

                O2LevelLabel.text = o2LevelStat.CurrentValue.ToString("0") + " / " + o2LevelStat.MaxValue.ToString("0");
                // The fill is the current share of the maximum: 45 of 90 shows "45 / 90" and a
                // half-filled sprite.
                StateSprite.fillAmount = o2LevelStat.CurrentValue / o2LevelStat.MaxValue;
            }
            else
            {
                if (_enabled)
                {
                    _enabled = false;
                    RootObj.SetActive(false);
                }
            }
        }
    }

}
