/*
 * Root view of the in-game screen. Init wires every HUD widget and panel to the game manager,
 * binds the compass and world map buttons to dialogs, and binds the quick slots to the player's
 * quick-slot inventory. Screen modes are plain strings matched against the names of the
 * ScreenModes roots, so after a switch only the root named as the mode is active. The mode before
 * each switch is kept in a single field, which lets a panel such as the inventory return to what
 * was shown before it.
 */
using System.Collections.Generic;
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
        public UiPlayerLifeStatsView LifeStatsView;
        public UiMoneyAmountHudView MoneyView;
        public UiGameTimeWidget GameTimeWidget;
        public UiWeaponViewHud WeaponView;
        public UiConstructionButtonsView ConstructionButtons;
        public UiFishingWidget FishingWidget;
        public UiJoystickController Joystick;
        public GameObject WorldMapButton;
        /// <summary>
        /// One root a screen mode, named as the mode; only the current mode's root is active.
        /// </summary>
        public List<GameObject> ScreenModes;

        public string CurrentScreenMode { get; private set; }

        private string _previousScreenMode;

        /// <summary>
        /// The panels hide themselves when initialized; the screen mode is set when the player's
        /// hands are.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            // Read once here, so the level manager's player must already exist when Init runs.
            var player = gameManager.LevelManager.Player;
            ModeButtons.Initialize(gameManager);
            ActionButtons.Initialize(gameManager);
            LifeStatsView.Initialize(gameManager);
            MoneyView.Initialize(gameManager);
            GameTimeWidget.Initialize(gameManager);
            WeaponView.Initialize(gameManager);
            ConstructionButtons.Initialize(gameManager);
            FishingWidget.Initialize(gameManager);
            Joystick.Init(gameManager);
            CraftView.Initialize(gameManager);
            ScreenCenterView.Initialize(gameManager);
            ResourceIncomeWidget.Initialize(gameManager);
            CompassView.Initialize(player);
            // A tap on the compass opens the island map.
            UIEventListener.Get(CompassView.gameObject).onClick += go => gameManager.DisplayManager.ShowDialogView("MapDialog");
            UIEventListener.Get(WorldMapButton).onClick += go => gameManager.DisplayManager.ShowDialogView("WorldMapDialog");
            // The marker starts hidden; PlayerUiController.EnableNoConstructionMarker toggles it
            // later.
            NoConstructionMarker.SetActive(false);
            QuickSlotsPanel.Init(gameManager);
            // Bound after QuickSlotsPanel.Init, since SetInventory then adds the click handlers to
            // the slot views.
            QuickSlotsPanel.SetInventory(player.InventoryController.PlayerInventory.QuickSlots);
            PlayerPanel.Init(gameManager);
            CraftPanel.Init(gameManager);
        }

        public void SetScreenMode(string screenMode)
        {
            // Only one step of history is kept. Switching A, then B, then C leaves B as the
            // previous mode, so going back from C shows B, and going back again shows C.
            _previousScreenMode = CurrentScreenMode;
            CurrentScreenMode = screenMode;
            foreach (var screenModeRoot in ScreenModes)
            {
                // A mode string that matches no root name deactivates every root.
                screenModeRoot.SetActive(screenModeRoot.name == screenMode);
            }
        }

        public void SetScreenModeIfItsNotEqualsCurrent(string screenMode)
        {
            if (screenMode != CurrentScreenMode)
                SetScreenMode(screenMode);
        }

        public void SwitchToPreviousScreenMode()
        {
            // Before the second switch the previous mode is null, which matches no root name, so
            // every root is turned off.
            SetScreenMode(_previousScreenMode);
        }
    }
}
