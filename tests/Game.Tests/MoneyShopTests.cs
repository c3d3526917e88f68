/*
 * Checks the game's money: its encrypted storage on the server user, paying prices, buying packs
 * in the in-game shop through StandInBilling, and the daily bonus kept across a restart. Each test
 * boots a game and ends by asserting that no error was logged.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.GiveawaySystem;
using Assets.Scripts.Tools.WorkWithFiles;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using GameServer;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class MoneyShopTests
    {
        private static void Tap(GameObject button)
        {
            UIEventListener.Get(button).onClick(button);
        }

        [Fact]
        public void MoneyIsKeptEncryptedOnTheUserAndAPriceIsPaidOnlyWhenCovered()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var money = gameManager.GameMoney;
            var user = gameManager.GameServerApi.User;

            money.WriteMoney(500, 500);

            // The user's Money field holds the amount encrypted with MONEY_SAVE_KEY: decrypting
            // gives the decimal string, while the stored text is not that plain string.
            Assert.Equal("500", AES.Decrypt(user.Money, GameConstantData.MONEY_SAVE_KEY));
            Assert.NotEqual("500", user.Money);
            Assert.Equal(500, money.GetMoneyAmount());
            // From 500, paying 200 succeeds and leaves 300; 301 then exceeds the balance, so
            // PayPrice returns false and takes nothing, leaving 300.
            Assert.True(money.PayPrice(200));
            Assert.False(money.PayPrice(301));
            Assert.Equal(300, money.GetMoneyAmount());
            Assert.Empty(errors);
        }

        [Fact]
        public void AShopPackAddsMoneyOnlyWhenTheBillingApprovesIt()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var shop = (IngameShopDialogView) gameManager.DisplayManager.ShowDialogView("IngameShopDialogView");
            var before = gameManager.GameMoney.GetMoneyAmount();

            // With no approval queued, the tap changes no money.
            Tap(shop.PackButtons[0]);
            Assert.Equal(before, gameManager.GameMoney.GetMoneyAmount());

            // Approves the next purchase of money_1000, so the second tap on the same pack adds
            // exactly 1000.
            StandInBilling.ApproveNextPurchase("money_1000");
            Tap(shop.PackButtons[0]);
            Assert.Equal(before + 1000, gameManager.GameMoney.GetMoneyAmount());
            Assert.Empty(errors);
        }

        [Fact]
        public void TodaysBonusIsClaimedOnceAndRememberedWithItsMoney()
        {
            var errors = new List<string>();
            // A fresh data path starts a new player, for whom the daily bonus dialog is shown at
            // boot.
            var dataPath = TestGame.NewDataPath();
            var gameManager = BootTests.Boot(errors, dataPath);
            var dialog = Object.FindObjectOfType<UiDailyBonusPanel>();
            Assert.True(dialog.IsShown);

            Tap(dialog.BonusPanels[0].GetBonusButton);
            TestGame.Run(2);

            Assert.Equal(100, gameManager.GameMoney.GetMoneyAmount());
            Assert.False(dialog.IsShown);
            gameManager = BootTests.Boot(errors, dataPath);
            var giveaway = gameManager.DataManager.GiveawayManager;
            Assert.Equal(100, gameManager.GameMoney.GetMoneyAmount());
            // After the second boot, the first stored user record holds the money as the string
            // 100.
            Assert.Equal("100", (string)ParseUserStore.StandInUsers[0]["Money"]);
            Assert.False(giveaway.DailyBonusAvailable);
            Assert.Equal(DailyBonusState.Taked, giveaway.DailyBonusesModels[0].State);
            // With the bonus taken, the second boot creates no bonus panel at all.
            Assert.Null(Object.FindObjectOfType<UiDailyBonusPanel>());
            Assert.Empty(errors);
        }
    }
}
