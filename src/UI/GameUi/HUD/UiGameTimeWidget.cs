/*
 * Shows the in-game clock as hours and zero-padded minutes, refreshed every frame while the widget
 * is active in the hierarchy.
 */
using Assets.Scripts.Controllers.World;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiGameTimeWidget : UiBaseWidget
    {
        public UILabel TimeLabel;

        private GameTimeController _gameTime;

        private void Update()
        {
            if (Root.activeInHierarchy)
            {
                Refresh();
            }
        }

        public void Refresh()
        {
            // The first call that finds a world only caches the time controller; the label fills
            // in from the next call. A time of 9 hours 7 minutes shows as "9 : 07".
            if (_gameTime != null)
            {
                TimeLabel.text = _gameTime.Hours +
                                 " : " +
                                 (_gameTime.Minutes < 10 ? "0" : string.Empty) +
                                 _gameTime.Minutes;
            }
            else if (GameManager.LevelManager != null && GameManager.LevelManager.WorldController != null)
            {
                _gameTime = GameManager.LevelManager.WorldController.GameTimeController;
            }
        }
    }

}
