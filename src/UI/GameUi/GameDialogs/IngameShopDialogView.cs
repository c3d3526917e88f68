using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    /// <summary>
    /// The money packs that the MoneyShop reference places in "ingame_shop", one button each with
    /// the amount on its label; a tap buys the pack through the in-app controller.
    /// </summary>
    public class IngameShopDialogView : UiBaseDialogView
    {
        public GameObject CloseButton;
        public GameObject[] PackButtons;

        protected override void OnInitialize()
        {
            var inAppController = GameManager.ShopManager.InAppController;
            inAppController.InitializeCurrencyDepensiveData();
            var packNames = inAppController.ShopData.Items["ingame_shop"];
            for (int i = 0; i < PackButtons.Length; i++)
            {
                var pack = inAppController.MoneyItems.Find(item => item.InnerName == packNames[i]);
                PackButtons[i].GetComponentInChildren<UILabel>().text = pack.Amount.ToString();
                UIEventListener.Get(PackButtons[i]).onClick = go => inAppController.BuyConsumable(pack.InnerName);
            }
            UIEventListener.Get(CloseButton).onClick = go => Close();
        }
    }
}
