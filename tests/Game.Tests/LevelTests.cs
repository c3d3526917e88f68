/*
 * Boots the game through BootTests and checks level-wide behaviour: the starting island and kit,
 * saving on quit and continuing on the next boot, a craft that survives a change of culture, and
 * travel between islands by the world map. Tests that restart reuse one path from
 * TestGame.NewDataPath, so the second boot reads what the first wrote. Inventories are compared as
 * ordered arrays of "name xAmount" strings built by Items, so a change in slot order or amount
 * fails a test just as a missing item does.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers.QuestSystem;
using Assets.Scripts.Models;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Lists the filled slots in slot order as the item's first name, " x" and the amount, such
        /// as "wood x3"; empty slots are skipped, so the length is the count of filled slots.
        /// </summary>
        private static string[] Items(Inventory inventory)
        {
            return inventory.Slots.Where(slot => slot.PlacedItem != null)
                .Select(slot => slot.PlacedItem.Item.Names[0] + " x" + slot.PlacedItem.Amount).ToArray();
        }

        private static void Tap(GameObject button)
        {
            // Invokes the listener's click delegate directly, with no input event; if nothing
            // subscribed to onClick this throws a NullReferenceException.
            UIEventListener.Get(button).onClick(button);
        }

        /// <summary>
        /// Opens the world map with the HUD's button, where the marker stands on the other island, and taps an island; the current island only saves.
        /// </summary>
        private static void TapIsland(GameManager gameManager, string island)
        {
            Tap(gameManager.LevelManager.Player.PlayerUiController.GameScreenView.WorldMapButton);
            var worldMap = Object.FindObjectOfType<WorldMapDialogView>();
            // Any target other than HarborIsland is reached by the MainIsland button, and the
            // island the player stands on is then taken to be the other of those two.
            var islandButton = island == "HarborIsland" ? worldMap.HarborIsland : worldMap.MainIsland;
            var currentIsland = island == "HarborIsland" ? worldMap.MainIsland : worldMap.HarborIsland;
            // The marker must match exactly one island button by local position, and that button
            // must be the current island's; LootIsland is included so a marker standing there also
            // fails.
            Assert.Equal(new[] {currentIsland}, new[] {worldMap.MainIsland, worldMap.HarborIsland, worldMap.LootIsland}
                .Where(button => button.transform.localPosition == worldMap.PlayerPositionMarker.transform.localPosition));
            Tap(islandButton);
            // One second is run so that the caller's checks see the state after the tap was
            // handled.
            TestGame.Run(1);
        }

        [Fact]
        public void ANewGameLoadsTheIslandWithThePlayerAtTheRespawnMarkerAndTheStartingKit()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);

            Assert.Empty(errors);
            Assert.Equal("FarmIsland", SceneManager.GetActiveScene().name);
            var level = gameManager.LevelManager;
            Assert.Equal(GameObject.Find("RespawnPosition").transform.position, level.Player.transform.position);
            Assert.NotNull(level.GameSpaceManager);
            Assert.NotNull(level.Player.PlayerUiController.GameScreenView);
            var inventory = level.Player.InventoryController.PlayerInventory;
            Assert.Equal(new[] {"knife x1", "water_bottle x5"}, Items(inventory.QuickSlots));
            Assert.Equal(new[] {"antidote x3", "canned_food_fish x4", "keycard_green x1"}, Items(inventory.BagInventory));
            Assert.Equal(QuestStatus.InProgress, gameManager.QuestManager.TutorialQuest.Status);
        }

        [Fact]
        public void AQuitSavesThePlayAndTheNextStartContinuesItFacingTheSameWay()
        {
            // A fresh data path keeps this save apart from other tests and lets the second boot
            // load it.
            var dataPath = TestGame.NewDataPath();
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors, dataPath);
            var player = gameManager.LevelManager.Player;
            var inventory = player.InventoryController.PlayerInventory;
            inventory.AddItem("wood", 3);
            // This yaw is checked after the restart against the transform's y angle, within 0.01
            // degrees; one second is run before the quit.
            player.PlayerMovementController.RotationX = 61f;
            TestGame.Run(1);
            Frames.Quit();
            // Day, cycle time and both inventories are read from the first session's objects after
            // the quit, as the values the next boot is compared against.
            var gameTime = gameManager.LevelManager.WorldController.GameTimeController;
            var day = gameTime.GetCurrentGameDay();
            var cycleTime = gameTime.GetCurrentCycleTime();
            var bag = Items(inventory.BagInventory);
            var quickSlots = Items(inventory.QuickSlots);

            gameManager = BootTests.Boot(errors, dataPath);

            Assert.Empty(errors);
            inventory = gameManager.LevelManager.Player.InventoryController.PlayerInventory;
            // Makes sure the wood added before the quit is in the compared bag, so the equality
            // below covers the added item.
            Assert.Contains("wood x3", bag);
            Assert.Equal(bag, Items(inventory.BagInventory));
            Assert.Equal(quickSlots, Items(inventory.QuickSlots));
            Assert.Equal(61f, gameManager.LevelManager.Player.transform.eulerAngles.y, 0.01f);
            gameTime = gameManager.LevelManager.WorldController.GameTimeController;
            Assert.Equal(day, gameTime.GetCurrentGameDay());
            // The continued clock has run on for the frames after the load and the seconds offline.
            Assert.InRange(gameTime.GetCurrentCycleTime(), cycleTime, cycleTime + 10f);
        }

        [Fact]
        public void ACraftUnderWayContinuesAfterAQuitAndAStartUnderAnotherCulture()
        {
            var dataPath = TestGame.NewDataPath();
            var errors = new List<string>();
            // The culture in force is kept and restored in finally, since CurrentCulture is
            // changed for the thread and would otherwise carry into later tests.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // Saved with Thai dates (Buddhist years, day first), continued with US dates.
                CultureInfo.CurrentCulture = new CultureInfo("th-TH");
                var player = BootTests.Boot(errors, dataPath).LevelManager.Player;
                player.InventoryController.PlayerInventory.AddItem("wood", 10);
                player.InventoryController.PlayerInventory.AddItem("stone", 4);
                // The craft is started and left unfinished when the game quits, so the next boot
                // has to take it from the save.
                player.CraftController.StartNewCraft(FactoryManager.ItemBasePool.GetItem("stone_hatchet"), 1);
                Frames.Quit();
                CultureInfo.CurrentCulture = new CultureInfo("en-US");

                var craft = BootTests.Boot(errors, dataPath).LevelManager.Player.CraftController.CurrentCraft;

                Assert.Empty(errors);
                Assert.Equal("stone_hatchet", craft.ItemName);
                // The continued craft keeps its progress: its passed time must lie between 0 and
                // 10 seconds, with no error logged.
                Assert.InRange(craft.PassedTime, 0f, 10f);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TravelSavesBringsThePlayerToTheOtherIslandAndBackRestoresWhatWasLeft()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            // Places a campfire at (5, 0, 5) and registers it with GroundPlacedItemsManager under
            // the name campfire, so the return trip can check it comes back at that spot.
            var campfire = GameResourcesManager.InstantiateFromReference("Campfire");
            campfire.transform.position = new Vector3(5f, 0f, 5f);
            campfire.Initialize(gameManager);
            gameManager.LevelManager.GroundPlacedItemsManager.ItemPlaced(campfire, "campfire");
            // The player is moved off the respawn marker so that standing on it after arrival
            // shows the travel placed him.
            gameManager.LevelManager.Player.transform.position = new Vector3(20f, 0f, 20f);

            TapIsland(gameManager, "HarborIsland");

            var level = gameManager.LevelManager;
            Assert.Equal("HarborIsland", SceneManager.GetActiveScene().name);
            Assert.Equal(GameObject.Find("RespawnPosition").transform.position, level.Player.transform.position);
            // Placed items belong to their island: none of the farm's come along.
            Assert.Empty(level.GroundPlacedItemsManager.PlacedItems);
            // The two quick-slot items of the starting kit travel with the player.
            Assert.Equal(2, Items(level.Player.InventoryController.PlayerInventory.QuickSlots).Length);

            TapIsland(gameManager, "FarmIsland");

            Assert.True(errors.Count == 0, string.Join("\n----\n", errors));
            Assert.Equal("FarmIsland", SceneManager.GetActiveScene().name);
            // Single fails unless exactly one placed item was restored, so the campfire is neither
            // lost nor doubled by the round trip.
            var placed = gameManager.LevelManager.GroundPlacedItemsManager.PlacedItems.Single();
            Assert.Equal("campfire", placed.Value);
            Assert.Equal(new Vector3(5f, 0f, 5f), placed.Key.transform.position);
        }
    }
}
