/*
 * Sets up the craft HUD: passes the game manager to the progress widget and starts with the
 * workbench marker hidden.
 */
using Assets.Scripts.UI.GameUi.Craft;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiCraftViewHud : UiBaseWidget
    {
        public UnityEngine.GameObject WorkbenchMarker;

        public CraftProgressWidget CraftProgressWidget;

        protected override void OnInitialize()
        {
            CraftProgressWidget.Initialize(GameManager);
            WorkbenchMarker.SetActive(false);
        }
    }

}
