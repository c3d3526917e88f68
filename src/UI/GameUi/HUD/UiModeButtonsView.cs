/*
 * Connects the inventory, craft and auto-aim HUD buttons to the player's input binder and tints
 * the aim button to show the auto-aim mode. The mode state lives outside this view:
 * ChangeAutoAimModeButtonState only recolours the button from the value it is given.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiModeButtonsView : UiBaseWidget
    {
        public GameObject InventoryButton;

        public GameObject CraftButton;

        public GameObject AutoAimButton;

        private PlayerViewController _player;

        private Color _aimActive;

        private Color _aimInactive;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _player = GameManager.LevelManager.Player;

            // Clicks go straight to the binder's handlers, so this view keeps no state for them.
            UIEventListener.Get(InventoryButton).onClick += _player.InputController.InputPlayerBinder.InventoryButtonClicked;
            UIEventListener.Get(AutoAimButton).onClick += _player.InputController.InputPlayerBinder.AutoAimButtonClicked;
            UIEventListener.Get(CraftButton).onClick += _player.InputController.InputPlayerBinder.CraftButtonClicked;

            _aimInactive = new UnityEngine.Color(0.2784314f, 0.81960785f, 1f, 0.39215687f);
            _aimActive = new UnityEngine.Color(1f, 0.15686275f, 0.15686275f, 0.39215687f);
        }

        public void InventoryButtonClicked(GameObject go)
        {
            // Opens the player panel with the craft panel flag set, then refreshes its bag slots
            // panel once the panel is shown.
            PlayerPanel inventoryView = _player.PlayerUiController.GameScreenView.PlayerPanel;
            inventoryView.ShowWithParams(new Dictionary<string, object> { { "craft_panel", true } });
            _player.PlayerUiController.GameScreenView.PlayerPanel.BagInventorySlotsPanel.Refresh();
        }

        public void ChangeAutoAimModeButtonState(bool newMode)
        {
            ButtonController aimButton = AutoAimButton.GetComponent<ButtonController>();
            // True selects the active tint and false the inactive one.
            aimButton.BackgroundSprite.color = newMode ? _aimActive : _aimInactive;
        }
    }

}
