using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.Utility;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class InteractivesTests
    {
        private static string[] Items(Inventory inventory)
        {
            return inventory.Slots.Select(slot => slot.PlacedItem == null ? "-" : slot.PlacedItem.Item.Names[0] + " x" + slot.PlacedItem.Amount).ToArray();
        }

        private static void Tap(GameObject go)
        {
            UIEventListener.Get(go).onClick(go);
        }

        /// <summary>
        /// Puts an item's prefab on the ground before the player, registered and initialised as the
        /// ground items manager does it.
        /// </summary>
        private static T Place<T>(GameManager gameManager, string itemName)
        {
            var item = FactoryManager.ItemBasePool.GetItem(itemName);
            var player = gameManager.LevelManager.Player.transform;
            var go = GameResourcesManager.InstantiateFromReference(item.Prefab);
            go.transform.position = player.position + player.forward * 2f;
            gameManager.LevelManager.GroundPlacedItemsManager.ItemPlaced(item, go);
            go.Initialize(gameManager);
            return go.GetComponent<T>();
        }

        /// <summary>
        /// Looks at the object and taps the use button.
        /// </summary>
        private static void Use(GameManager gameManager, Component target)
        {
            Camera.main.transform.LookAt(target.transform.position);
            gameManager.LevelManager.Player.WorldInteractionController.UseButtonClicked();
        }

        /// <summary>
        /// Drags the player's bag stack of the item onto a slot of a panel, taking all of it.
        /// </summary>
        private static void Put(GameManager gameManager, string itemName, InventorySlotsPanel panel, int slot = 0)
        {
            var bag = gameManager.LevelManager.Player.PlayerUiController.GameScreenView.PlayerPanel.BagInventorySlotsPanel;
            var from = bag.InventorySlotViewControllers.First(view => view.ItemHolder != null && view.ItemHolder.Item.Names[0] == itemName);
            var to = panel.InventorySlotViewControllers[slot];
            from.gameObject.SendMessage("OnDragStart");
            to.gameObject.SendMessage("OnDrop", from.gameObject);
            from.gameObject.SendMessage("OnDragEnd");
            var picker = (MoveToInventoryPanel)gameManager.DisplayManager.ShowPanelView("MoveToInventoryPanel");
            if (to.ItemHolder == null)
            {
                Tap(picker.OkButton);
            }
            picker.Hide();
        }

        private static T Panel<T>(GameManager gameManager)
        {
            return gameManager.LevelManager.Player.PlayerUiController.GameScreenView.PlayerPanel.RootForChildPanels.GetComponentInChildren<T>();
        }

        [Fact]
        public void TheCampfireCooksMeatBurningOneWoodEveryTwentySecondsAndStopsWithoutWood()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var inventory = gameManager.LevelManager.Player.InventoryController.PlayerInventory;
            inventory.AddItem("wood", 7);
            inventory.AddItem("raw_meat", 2);
            var campfire = Place<CampFireInteractive>(gameManager, "campfire");

            Use(gameManager, campfire);
            var panel = Panel<CampfirePanel>(gameManager);
            Put(gameManager, "wood", panel.FuelInventoryPanel);
            Put(gameManager, "raw_meat", panel.SourceInventoryPanel);
            Tap(panel.StartConvertButton);
            TestGame.Run(119);

            Assert.Equal(new[] {"-", "-"}, Items(campfire.DestinationInventory));
            Assert.Equal(new[] {"wood x1"}, Items(campfire.FuelInventory));
            TestGame.Run(2);
            Assert.Equal(new[] {"cooked_meat x1", "-"}, Items(campfire.DestinationInventory));
            Assert.Equal(new[] {"-"}, Items(campfire.FuelInventory));
            TestGame.Run(20);
            var status = campfire.GetWorkStatus();
            Assert.False(status.OnProgress);
            Assert.Equal("raw_meat", status.ItemProcessing.Names[0]);
            Assert.InRange(status.CurrentResourceConversionTime, 19f, 21f);
            Assert.True(panel.StartConvertButton.activeSelf);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
    }
}
