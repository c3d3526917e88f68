using Assets.Scripts.Controllers;
using Assets.Scripts.UI.GameUi.Craft;
using Assets.Scripts.UI.GameUi.GameInventory;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// The in-game screen: HUD widgets and panels, shown by screen mode ("HUD_Simple",
    /// "HUD_Weapon", "HUD_Construction", "HUD_Groundplaced", "HUD_Inventory", "HUD_Sleep",
    /// "HUD_Death").
    /// </summary>
    public class GameScreenView : MonoBehaviour
    {
        public UiModeButtonsView ModeButtons;
        public UiActionButtonsView ActionButtons;
        public UiCompassViewHud CompassView;
        public UiCraftViewHud CraftView;
        public UiScreenCenterView ScreenCenterView;
        public UiScreenEffectsController ScreenEffects;
        public UiResourceIncomeWidget ResourceIncomeWidget;
        public GameObject NoConstructionMarker;
        public QuickSlotsPanel QuickSlotsPanel;
        public PlayerPanel PlayerPanel;
        public CraftPanel CraftPanel;

        public string CurrentScreenMode { get; private set; }

        private string _previousScreenMode;

        public void Init(GameManager gameManager)
        {
            throw new System.NotImplementedException();
        }

        public void SetScreenMode(string screenMode)
        {
            throw new System.NotImplementedException();
        }

        public void SetScreenModeIfItsNotEqualsCurrent(string screenMode)
        {
            if (screenMode != CurrentScreenMode)
                SetScreenMode(screenMode);
        }

        public void SwitchToPreviousScreenMode()
        {
            SetScreenMode(_previousScreenMode);
        }
    }
}
