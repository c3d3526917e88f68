/*
 * Hooks the HUD action buttons directly to the player's input binder when the widget is
 * initialized, so button events go to the binder's handlers without passing through this class.
 */
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// Use, pick-up, attack, jump and run buttons of the HUD, bound to the input binder.
    /// </summary>
    public class UiActionButtonsView : UiBaseWidget
    {
        public ButtonController UseButton;

        public GetItemButtonController GetItemFromGroundButton;

        public GameObject AttackButton;

        public GameObject JumpButton;

        public GameObject RunButton;

        protected override void OnInitialize()
        {
            // The player and its input controller must exist when this widget is initialized.
            var binder = GameManager.LevelManager.Player.InputController.InputPlayerBinder;
            // Use is bound to onPress, so the binder is called on both press and release with the
            // pressed state; the other buttons fire once per click.
            UIEventListener.Get(UseButton.gameObject).onPress += binder.UseButtonPressed;
            UIEventListener.Get(GetItemFromGroundButton.gameObject).onClick += binder.GetItemFromGroundButtonClicked;
            UIEventListener.Get(AttackButton).onClick += binder.AttackButtonClicked;
            UIEventListener.Get(JumpButton).onClick += binder.JumpButtonClicked;
            UIEventListener.Get(RunButton).onClick += binder.RunButtonClicked;
        }
    }
}
