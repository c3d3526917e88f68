/*
 * Holds the screen-center HUD elements: the info log, the crosshair and the central label.
 */
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiScreenCenterView : UiBaseWidget
    {
        public InfoLogTextController InfoLog;

        public UISprite Crosshair;

        public UILabel CentralInfoLabel;
    }

}
