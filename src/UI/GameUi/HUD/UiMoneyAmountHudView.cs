/*
 * Shows the player's money and updates the label on each money change event; its button opens the
 * in-game shop dialog.
 */
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiMoneyAmountHudView : UiBaseWidget
    {
        public GameObject OpenShopButton;

        public UILabel MoneyAmountLabel;

        protected override void OnInitialize()
        {
            GameManager.GameMoney.OnMoneyChanged += OnMoneyChanged;

            // The event only reports changes, so the current amount is written once here.
            MoneyAmountLabel.text = GameManager.GameMoney.GetMoneyAmount().ToString();
            UIEventListener.Get(OpenShopButton).onClick += OnOpenShopClicked;
        }

        private void OnMoneyChanged(int newAmount)
        {
            MoneyAmountLabel.text = newAmount.ToString();
        }

        private void OnOpenShopClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("IngameShopDialogView", null);
        }

        private void OnDestroy()
        {
            // Unsubscribes so the money source no longer calls into a destroyed view; this is
            // skipped when GameManager is null.
            if (GameManager != null)
            {
                GameManager.GameMoney.OnMoneyChanged -= OnMoneyChanged;
            }
        }
    }

}
