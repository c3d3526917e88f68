/*
 * These xUnit tests boot the whole game through BootTests.Boot and drive the inventory, quick
 * slots, crafting, loot crates and the loot elevator the way a player would, through UI taps, NGUI
 * drag messages, TestGame time steps and the use key. Each test first collects the errors list
 * filled during boot and play, then asserts both that the list is empty and the resulting slot
 * layouts, counts and UI states. The helpers build scene objects the way the level holds them, so
 * the environment manager, door and elevator see them as real. The Items helper turns a slot list
 * into strings so a whole layout is compared at once.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MovementObjects.Door;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.StaticEnviroment;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using Assets.Scripts.UI.GameUi.Craft;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.Utility;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ItemsTests
    {
        /// <summary>
        /// Renders each slot as "-" when empty, otherwise as the item's first name, " x" and the
        /// amount; a slot holding five bottles gives "water_bottle x5".
        /// </summary>
        private static string[] Items(Inventory inventory)
        {
            // Reading Names[0] needs every placed item to have at least one name.
            return inventory.Slots.Select(slot => slot.PlacedItem == null ? "-" : slot.PlacedItem.Item.Names[0] + " x" + slot.PlacedItem.Amount).ToArray();
        }

        private static void Tap(GameObject go)
        {
            // Calls the click delegate directly, with no raycast or input, so a button works here
            // even if it is covered or off screen; a listener with no click handler throws.
            UIEventListener.Get(go).onClick(go);
        }

        /// <summary>
        /// A drag from one slot view dropped on another object, as NGUI sends it.
        /// </summary>
        private static void Drag(Component from, Component to)
        {
            // The order matters: the drop handler sees a drag already started, and the drag end
            // runs after the drop, which is what leaves no InventoryDraggableItem behind in the
            // first test.
            from.gameObject.SendMessage("OnDragStart");
            to.gameObject.SendMessage("OnDrop", from.gameObject);
            from.gameObject.SendMessage("OnDragEnd");
        }

        /// <summary>
        /// A loot point with its crate, as the island's scene holds them; the environment manager
        /// finds and initialises them, at once in a started level or else when the level loads.
        /// </summary>
        private static LootInventoryBox[] AddCrates(GameManager gameManager, int count)
        {
            var crates = new LootInventoryBox[count];
            for (int i = 0; i < count; i++)
            {
                var point = new GameObject("LootPoint");
                // Kept across scene loads, so crates made before a boot's level load are still
                // there for that level's environment manager.
                Object.DontDestroyOnLoad(point);
                // The world id is what save models match against; the cooldown test builds
                // LootPointSaveModels from these ids.
                point.AddComponent<GlobalIDComponent>().GenerateWorldId();
                point.AddComponent<LootPoint>();
                var crate = new GameObject("Crate");
                // The crate is a child of its point, so crate.transform.parent finds the LootPoint
                // again.
                crate.transform.parent = point.transform;
                crates[i] = crate.AddComponent<LootInventoryBox>();
            }
            // With a null manager, as in the continued-game test, Init is skipped and the level
            // load picks the crates up instead.
            gameManager?.LevelManager.EnviromentManager.Init(gameManager);
            return crates;
        }

        private static ElevatorLootController AddElevator(GameManager gameManager)
        {
            var elevator = new GameObject("Elevator");
            var door = new GameObject("ElevatorDoor").AddComponent<Door>();
            // An empty leaf array gives the door nothing to move.
            door.DoorLeaves = new DoorLeaf[0];
            var controller = elevator.AddComponent<ElevatorLootController>();
            // The door is linked before either object is initialised.
            controller.LinkedObject = door;
            controller.ElevatorLootBox = elevator.AddComponent<InventoryBox>();
            // The elevator box gets eight slots for the crate it delivers.
            controller.ElevatorLootBox.MaxSlots = 8;
            door.Init(gameManager);
            elevator.Initialize(gameManager);
            return controller;
        }

        private static void SelectRecipe(CraftPanel craftPanel, CraftCategory category, int index = 0)
        {
            // Single throws unless exactly one category button matches, so a duplicated or missing
            // category fails the test here.
            Tap(craftPanel.CraftCategoryButtonsRoot.GetComponentsInChildren<CraftCategoryController>()
                .Single(button => button.Category == category).gameObject);
            // Without includeInactive only active recipe slots are counted, so index picks among
            // the recipes the chosen category shows.
            Tap(craftPanel.GetComponentsInChildren<CraftSlotController>()[index].gameObject);
        }

        [Fact]
        public void TheInventorySplitsStacksSwapsAndDropsThroughTheSlots()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var player = gameManager.LevelManager.Player;
            var screen = player.PlayerUiController.GameScreenView;
            var inventory = player.InventoryController.PlayerInventory;
            // The bag slot views exist only after the inventory panel is opened.
            Tap(screen.ModeButtons.InventoryButton);
            var bag = screen.PlayerPanel.BagInventorySlotsPanel.InventorySlotViewControllers;
            var quick = screen.QuickSlotsPanel.InventorySlotViewControllers;

            // The bag starts with canned_food_fish x4 in slot 1; dropping it on a quick slot opens
            // the amount picker.
            Drag(bag[1], quick[2]);
            var picker = Object.FindObjectOfType<MoveToInventoryPanel>();
            // Minus then OK moves part of the stack; the second drag brings the rest, so quick
            // slot 2 ends with all four and bag slot 1 is empty.
            Tap(picker.MinusButton);
            Tap(picker.OkButton);
            Drag(bag[1], quick[2]);
            // Antidote in slot 0 onto the keycard in slot 2 swaps them, so slot 0 then holds the
            // keycard dropped into the world below.
            Drag(bag[0], bag[2]);
            Drag(bag[0], screen.PlayerPanel.EquipmentPanel.DropPlace);
            // Half a second lets the dropped item appear in the world as a WorldItem.
            TestGame.Run(0.5f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // Every drag preview must be gone once its drag ends.
            Assert.Empty(Object.FindObjectsOfType<InventoryDraggableItem>());
            Assert.Equal(new[] {"knife x1", "water_bottle x5", "canned_food_fish x4", "-", "-"}, Items(inventory.QuickSlots));
            Assert.Equal(new[] {"-", "-", "antidote x3"}, Items(inventory.BagInventory).Take(3));
            var dropped = Object.FindObjectsOfType<WorldItem>().Single();
            Assert.Equal("keycard_green", dropped.ItemType);
        }

        [Fact]
        public void AQuickSlotTapEatsLearnsABlueprintOnceAndTakesAToolInHand()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var player = gameManager.LevelManager.Player;
            var quickSlots = player.PlayerUiController.GameScreenView.QuickSlotsPanel;
            var inventory = player.InventoryController.PlayerInventory;
            inventory.QuickSlots.Add(FactoryManager.ItemHolderFactory.GetItem("blueprint_metal_hatchet", 2));
            inventory.QuickSlots.Add(FactoryManager.ItemHolderFactory.GetItem("stone_hatchet", 1, 1f));
            // Thirst starts at 50 so drinking shows: one water bottle raises it to 80, and five
            // bottles become four.
            player.PlayerStatsController.Thirst.CurrentValue = 50f;

            Tap(quickSlots.InventorySlotViewControllers[1].gameObject);
            // Two taps on the blueprint stack of two: the first learns metal_hatchet and uses one
            // copy, and the second leaves the last copy in place because the recipe is already
            // known.
            Tap(quickSlots.InventorySlotViewControllers[2].gameObject);
            Tap(quickSlots.InventorySlotViewControllers[2].gameObject);
            // Tapping a tool takes it in hand, so a melee controller holds the hatchet and its
            // model is spawned.
            Tap(quickSlots.InventorySlotViewControllers[3].gameObject);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // The last argument is the precision, so 80 is compared to one decimal place.
            Assert.Equal(80f, player.PlayerStatsController.Thirst.CurrentValue, 1);
            Assert.Equal(new[] {"knife x1", "water_bottle x4", "blueprint_metal_hatchet x1", "stone_hatchet x1", "-"}, Items(inventory.QuickSlots));
            Assert.Equal(new[] {"metal_hatchet"}, player.PlayerStatsController.BlueprintsData.LearnedBlueprints);
            // The learned recipe joins the nine default ones.
            Assert.Equal(10, player.PlayerUiController.GameScreenView.CraftPanel.GetComponentsInChildren<CraftSlotController>(true).Length);
            var hands = player.PlayerEquipmentController.GetCurrentItemController();
            Assert.IsType<MeleeItemController>(hands);
            Assert.Equal("stone_hatchet", hands.SelectedItem.Item.Names[0]);
            // The spawned weapon keeps Unity's "(Clone)" suffix on its prefab name.
            Assert.Equal("StoneHatchet(Clone)", hands.HandsController.InstantiatedWeapon.name);
            Assert.True(quickSlots.HasActiveItem());
        }

        [Fact]
        public void ASaveLoadedOverALearnedRecipeKeepsItInOneSlotAndTheInventoryButtonClosesTheCraftPanelOnce()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var player = gameManager.LevelManager.Player;
            var screen = player.PlayerUiController.GameScreenView;
            player.InventoryController.PlayerInventory.QuickSlots.Add(FactoryManager.ItemHolderFactory.GetItem("blueprint_metal_hatchet", 1));
            // Learns the blueprint, and then the player's save model is written and read back over
            // the already learned state.
            Tap(screen.QuickSlotsPanel.InventorySlotViewControllers[2].gameObject);
            // Restoring over a learned recipe must not add a second craft slot or a second entry,
            // which the asserts check with the count of ten and a single name.
            player.DataSerializationController.RestoreDataFromSaveModel(player.DataSerializationController.GetModel());
            // The recorder listens only around the two taps, so it counts only the closes that
            // opening the inventory from the craft panel causes.
            var closes = new EventBusTests.Recorder();
            EventBus.Instance.Subscribe(Topic.OnCloseCraftPanel, closes);
            Tap(screen.ModeButtons.CraftButton);
            Tap(screen.CraftPanel.OpenInventoryButton);
            EventBus.Instance.Unsubscribe(Topic.OnCloseCraftPanel, closes);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(10, screen.CraftPanel.GetComponentsInChildren<CraftSlotController>(true).Length);
            Assert.Equal(new[] {"metal_hatchet"}, screen.CraftPanel.GetLearnedItems().Items.Select(item => item.ItemName));
            // Exactly one close event must be sent, and the player panel must be shown after it.
            Assert.Equal(1, closes.Received.Count);
            Assert.True(screen.PlayerPanel.IsShown);
        }

        [Fact]
        public void ARecipeIsCraftedFromTheCraftPanelWithItsProgressShownIntoTheBag()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var player = gameManager.LevelManager.Player;
            var screen = player.PlayerUiController.GameScreenView;
            var inventory = player.InventoryController.PlayerInventory;
            // Five wood makes the inventory column of the recipe read "(5)".
            inventory.AddItem("wood", 5);

            Tap(screen.ModeButtons.CraftButton);
            // The first Resource recipe turns two wood into one wood_plank; its second ingredient
            // row is hidden because it has a single ingredient.
            SelectRecipe(screen.CraftPanel, CraftCategory.Resource);
            var recipe = screen.CraftPanel.CraftDescriptionView.RecipeView.RecipeItemViewList;
            Assert.Equal(("itm-wood", "x2", "(5)"), (recipe[0].ItemNameLabel.text, recipe[0].AmountLabel.text, recipe[0].AmountInInventoryLabel.text));
            Assert.False(recipe[1].gameObject.activeSelf);
            Tap(screen.CraftPanel.CraftDescriptionView.StartCraftButton);
            // The two wood are taken at the start, so one second in 3 remain while the progress
            // bar is 0.2 to 0.5 full; that bounds the craft time to between two and five seconds.
            TestGame.Run(1f);
            var progress = screen.CraftView.CraftProgressWidget;
            Assert.True(progress.Root.activeSelf);
            Assert.InRange(progress.FillSprite.fillAmount, 0.2f, 0.5f);
            Assert.Equal(3, inventory.GetAmountResourceByName("wood"));
            // By 3.5 seconds in total the craft is done, the plank is in the bag and the bar is
            // hidden.
            TestGame.Run(2.5f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Null(player.CraftController.CurrentCraft);
            Assert.Equal(1, inventory.BagInventory.GetAmountResourceByName("wood_plank"));
            Assert.False(progress.Root.activeSelf);
        }

        [Fact]
        public void TheWearSlotsTakeOnlyTheirClothes()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var player = gameManager.LevelManager.Player;
            var screen = player.PlayerUiController.GameScreenView;
            var inventory = player.InventoryController.PlayerInventory;
            // The cap and the boots land in bag slots 3 and 4, after the antidote, fish and
            // keycard.
            inventory.AddItem("cap", 1);
            inventory.AddItem("boots", 1);
            Tap(screen.ModeButtons.InventoryButton);
            var bag = screen.PlayerPanel.BagInventorySlotsPanel.InventorySlotViewControllers;
            var equipment = screen.PlayerPanel.EquipmentPanel;

            // Only the cap in slot 3 is taken by the hat slot; the antidote in slot 0 and the
            // boots in slot 4 are refused and stay put.
            Drag(bag[0], equipment.HatSlotView);
            Drag(bag[3], equipment.HatSlotView);
            Drag(bag[4], equipment.HatSlotView);
            // Dropping the cap back on the occupied slot 0 would swap the antidote into the hat
            // slot, so it is refused and the cap stays worn.
            Drag(equipment.HatSlotView, bag[0]);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(new[] {"cap x1", "-", "-", "-"}, Items(inventory.EquipmentInventory));
            Assert.Equal(new[] {"antidote x3", "canned_food_fish x4", "keycard_green x1", "-", "boots x1"}, Items(inventory.BagInventory).Take(5));
        }

        [Fact]
        public void ACrateIsLootedAndTheElevatorSellsACrateForTickets()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var player = gameManager.LevelManager.Player;
            var inventory = player.InventoryController.PlayerInventory;
            var firstDayCrate = AddCrates(gameManager, 1).Single();
            // The collider and a spot two units in front of the camera let the use press hit the
            // crate.
            firstDayCrate.gameObject.AddComponent<BoxCollider>();
            firstDayCrate.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 2;

            // Pressing use opens the crate's slots under the player panel's child panel root.
            TestGame.PressUse(player, 0.2f);
            var cratePanel = player.PlayerUiController.GameScreenView.PlayerPanel.RootForChildPanels
                .GetComponentInChildren<InventorySlotsPanel>();
            var bag = player.PlayerUiController.GameScreenView.PlayerPanel.BagInventorySlotsPanel;
            // The crate's first slot holds a single water bottle, which goes to bag slot 5.
            Drag(cratePanel.InventorySlotViewControllers[0], bag.InventorySlotViewControllers[5]);
            inventory.AddItem("ticket", 10);
            var elevator = AddElevator(gameManager);
            elevator.Use(player);
            // The standard purchase takes all ten tickets and fills the elevator box with at least
            // two plasma.
            Tap(Object.FindObjectOfType<UiLootElevatorDialog>().StandartButton);
            TestGame.Run(0.5f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            var firstDayItems = firstDayCrate.GetInventoryList()[0].Slots.Where(slot => slot.PlacedItem != null)
                .Select(slot => slot.PlacedItem.Item.Names[0]);
            // Subset passes when what is left in the first-day crate is only canned fish and stone
            // hatchets.
            Assert.Subset(new HashSet<string> {"canned_food_fish", "stone_hatchet"}, firstDayItems.ToHashSet());
            Assert.Equal("water_bottle x1", Items(inventory.BagInventory)[5]);
            // Looting makes the environment manager keep one save model, for this point, marked as
            // looted.
            var saved = (LootPointSaveModel)gameManager.LevelManager.EnviromentManager.GetModels().Single();
            Assert.True(saved.Looted);
            Assert.Equal(0, inventory.GetAmountResourceByName("ticket"));
            Assert.True(elevator.ElevatorLootBox.GetInventoryList()[0].GetAmountResourceByName("plasma") >= 2);
        }

        [Fact]
        public void LaterDaysFillRicherCratesAndALootedCrateRefillsOnlyAfterTheCooldown()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            gameManager.LevelManager.Player.PlayerStatsController.TotalInGameDays = 6;
            // A fixed seed makes the random crate contents the same on every run.
            Random.InitState(7);
            var crates = AddCrates(gameManager, 6);
            var points = crates.Select(crate => crate.transform.parent.GetComponent<LootPoint>()).ToArray();

            // Point 0 was looted 119 minutes ago and stays empty, while point 1 was looted 121
            // minutes ago and is refilled, so the refill cooldown lies between those two times.
            gameManager.LevelManager.EnviromentManager.SetModels(new List<BaseSceneSaveModel>
            {
                new LootPointSaveModel {WorldId = points[0].GlobalId.WorldId, Looted = true, LastOpentTime = System.DateTime.Now.AddMinutes(-119)},
                new LootPointSaveModel {WorldId = points[1].GlobalId.WorldId, Looted = true, LastOpentTime = System.DateTime.Now.AddMinutes(-121)}
            });

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // On day 6 at least one of the six crates holds wood planks.
            Assert.Contains(crates, crate => crate.GetInventoryList()[0].GetAmountResourceByName("wood_plank") > 0);
            Assert.All(Items(crates[0].GetInventoryList()[0]), slot => Assert.Equal("-", slot));
            Assert.Contains(Items(crates[1].GetInventoryList()[0]), slot => slot != "-");
            // Only the crate still within its cooldown keeps a looted model; the refilled one
            // drops out.
            var saved = (LootPointSaveModel)gameManager.LevelManager.EnviromentManager.GetModels().Single();
            Assert.Equal(points[0].GlobalId.WorldId, saved.WorldId);
        }

        [Fact]
        public void TheCratesOfAContinuedGameAreFilledForItsDaysSurvived()
        {
            var errors = new List<string>();
            var dataPath = TestGame.NewDataPath();
            var gameManager = BootTests.Boot(errors, dataPath);
            // 6 × 1200 = 7200 seconds played, which the continued game reads as six days survived.
            gameManager.LevelManager.Player.PlayerStatsController.TotalSecondsPlayed = 6 * 1200;
            gameManager.DataManager.SaveLoadManager.SaveGame(false);

            // The crates are made before the second boot's level loads, so they are filled with
            // the day count restored from the save.
            BootTests.Boot(errors, dataPath, () => AddCrates(null, 6));

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Contains(Object.FindObjectsOfType<LootInventoryBox>(), crate => crate.GetInventoryList()[0].GetAmountResourceByName("wood_plank") > 0);
        }

        [Fact]
        public void ACraftIsRefusedWithoutResourcesOrWorkbenchIsSpedByAPlacedBenchRefundedOnCancelAndSkippedForMoney()
        {
            var errors = new List<string>();
            var dataPath = TestGame.NewDataPath();
            var gameManager = BootTests.Boot(errors, dataPath);
            var player = gameManager.LevelManager.Player;
            var craftPanel = player.PlayerUiController.GameScreenView.CraftPanel;
            var inventory = player.InventoryController.PlayerInventory;
            Tap(player.PlayerUiController.GameScreenView.ModeButtons.CraftButton);
            SelectRecipe(craftPanel, CraftCategory.Resource);
            // With no wood the plank recipe is refused and no craft starts.
            Tap(craftPanel.CraftDescriptionView.StartCraftButton);
            Assert.Null(player.CraftController.CurrentCraft);

            inventory.AddItem("stone", 20);
            inventory.AddItem("wood_plank", 10);
            // The second Common recipe has its stone and planks but needs a workbench, so it is
            // refused as well.
            SelectRecipe(craftPanel, CraftCategory.Common, 1);
            Tap(craftPanel.CraftDescriptionView.StartCraftButton);
            Assert.Null(player.CraftController.CurrentCraft);

            // The bench is crafted without one, put in a quick slot, taken in hand and placed by the player.
            inventory.AddItem("wood", 10);
            inventory.AddItem("wood_plank", 6);
            // The third Common recipe is the workbench itself; 15.5 seconds let it finish.
            SelectRecipe(craftPanel, CraftCategory.Common, 2);
            Tap(craftPanel.CraftDescriptionView.StartCraftButton);
            TestGame.Run(15.5f);
            var screen = player.PlayerUiController.GameScreenView;
            Tap(craftPanel.OpenInventoryButton);
            var quickSlot = screen.QuickSlotsPanel.GetFreeSlotView();
            Drag(screen.PlayerPanel.BagInventorySlotsPanel.GetSlotViewByItemName("workbench"), quickSlot);
            Tap(screen.PlayerPanel.CloseButton);
            // Tapping the quick slot takes the bench in hand; facing a point two units ahead and
            // attacking places it.
            Tap(quickSlot.gameObject);
            Camera.main.transform.LookAt(player.transform.position + 2f * Vector3.forward);
            TestGame.Run(0.2f);
            Tap(screen.ActionButtons.AttackButton);
            TestGame.Run(1.5f);
            Tap(screen.ModeButtons.CraftButton);
            SelectRecipe(craftPanel, CraftCategory.Common, 1);
            Tap(craftPanel.CraftDescriptionView.StartCraftButton);
            // Starting with the bench placed takes all 20 stone at once.
            Assert.Equal(0, inventory.GetAmountResourceByName("stone"));
            TestGame.Run(1f);
            // One second gives a passed time of 2.5 to 3.5 seconds, so the bench speeds the craft
            // about threefold.
            Assert.InRange(player.CraftController.CurrentCraft.PassedTime, 2.5f, 3.5f);
            // Cancelling ends the craft and gives back all of its stone and planks.
            Tap(craftPanel.CraftDescriptionView.CancelCraftButton);
            Assert.Null(player.CraftController.CurrentCraft);
            Assert.Equal(20, inventory.GetAmountResourceByName("stone"));
            Assert.Equal(10, inventory.GetAmountResourceByName("wood_plank"));

            gameManager.GameMoney.WriteMoney(49, 0);
            Tap(craftPanel.CraftDescriptionView.StartCraftButton);
            // With 49 the skip is refused and the craft goes on; with 60 it is skipped and 10 are
            // left, so a skip costs 50 here.
            Tap(craftPanel.CraftDescriptionView.SkipCraftButton);
            Assert.NotNull(player.CraftController.CurrentCraft);
            gameManager.GameMoney.WriteMoney(60, 0);
            Tap(craftPanel.CraftDescriptionView.SkipCraftButton);
            TestGame.Run(0.2f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(10, gameManager.GameMoney.GetMoneyAmount());
            Assert.Equal(1, inventory.GetAmountResourceByName("well"));
            // After a save and a new boot, the placed workbench is restored and the craft
            // controller finds it again.
            gameManager.DataManager.SaveLoadManager.SaveGame(false);

            gameManager = BootTests.Boot(errors, dataPath);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal("workbench", gameManager.LevelManager.GroundPlacedItemsManager.PlacedItems.Values.Single());
            Assert.NotNull(gameManager.LevelManager.Player.CraftController.CurrentWorkbench);
        }

        [Fact]
        public void StacksTakeWhatFitsAndACraftThatDoesNotFitFallsIntoTheWorld()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var player = gameManager.LevelManager.Player;
            var screen = player.PlayerUiController.GameScreenView;
            var inventory = player.InventoryController.PlayerInventory;
            inventory.AddItem("wood", 40);
            // Forty wood go to the bag and a stack of thirty to quick slot 2.
            inventory.QuickSlots.Add(FactoryManager.ItemHolderFactory.GetItem("wood", 30));
            Tap(screen.ModeButtons.InventoryButton);

            // Dropping the quick stack on the bag's 40 takes only what fits: the bag stack stops
            // at 50 and 20 stay behind.
            Drag(screen.QuickSlotsPanel.InventorySlotViewControllers[2], screen.PlayerPanel.BagInventorySlotsPanel.InventorySlotViewControllers[3]);
            Assert.Equal("wood x50", Items(inventory.BagInventory)[3]);
            Assert.Equal("wood x20", Items(inventory.QuickSlots)[2]);
            // The return value is what did not fit; carried plus rest must equal the 70 held
            // before plus the 1000 added.
            var rest = inventory.AddItemPack(FactoryManager.ItemBasePool.GetItem("wood"), 1000);
            Assert.True(rest > 0);
            Assert.Equal(70 + 1000, inventory.GetAmountResourceByName("wood") + rest);
            // After the pack the bag has no room left for even one more wood.
            Assert.False(inventory.BagInventory.CanBeAddedItem("wood", 1));

            Tap(screen.PlayerPanel.CloseButton);
            Tap(screen.ModeButtons.CraftButton);
            SelectRecipe(screen.CraftPanel, CraftCategory.Resource);
            Tap(screen.CraftPanel.CraftDescriptionView.StartCraftButton);
            // The plank's two wood are taken, and since the bag is full the plank falls into the
            // world as the only WorldItem.
            TestGame.Run(3.5f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(0, inventory.GetAmountResourceByName("wood_plank"));
            Assert.Equal("wood_plank", Object.FindObjectsOfType<WorldItem>().Single().ItemType);
        }

        [Fact]
        public void APackToppingUpAStackIsCountedAsGatheredAndRefreshesTheBag()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var inventory = gameManager.LevelManager.Player.InventoryController.PlayerInventory;
            var gather = new GatherOrBuyItemTask("gather", "wood", 100);
            // The task is started before any wood is added, so every addition below counts toward
            // it.
            gather.StartTask(gameManager);
            inventory.AddItem("wood", 40);
            // The flag is reset so the next assert sees only what the first pack did.
            inventory.BagInventory.ChangedAndNeedsRefresh = false;

            // Five wood top up the stack of 40 to 45, and that alone marks the bag for refresh.
            inventory.AddItemPack(FactoryManager.ItemBasePool.GetItem("wood"), 5);
            Assert.True(inventory.BagInventory.ChangedAndNeedsRefresh);
            // Fifteen wood fill the stack to 50 and start a new stack of 10.
            inventory.AddItemPack(FactoryManager.ItemBasePool.GetItem("wood"), 15);
            gather.Clear();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(new[] {"wood x50", "wood x10"}, Items(inventory.BagInventory).Where(item => item.StartsWith("wood")));
            // Gathered is 40 + 5 + 15 = 60, so packs count as well as plain additions; Clear
            // leaves the count in place.
            Assert.Equal(60, gather.CurrentCount);
        }

        [Fact]
        public void TheElevatorChargesOncePerCrateAndRefusesTooFewTicketsAndItsDialogCloses()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var player = gameManager.LevelManager.Player;
            var inventory = player.InventoryController.PlayerInventory;
            inventory.AddItem("ticket", 25);
            var elevator = AddElevator(gameManager);

            // Two uses before a purchase give a single dialog and a single charge of ten, taking
            // 25 tickets to 15.
            elevator.Use(player);
            elevator.Use(player);
            var dialog = Object.FindObjectOfType<UiLootElevatorDialog>();
            Tap(dialog.StandartButton);
            Assert.Equal(15, inventory.GetAmountResourceByName("ticket"));
            // Five seconds pass before the elevator is used again.
            TestGame.Run(5f);
            elevator.Use(player);
            dialog = Object.FindObjectOfType<UiLootElevatorDialog>();
            // The premium purchase costs 30, more than the 15 left, so no tickets are taken, the
            // info log shows the localised not-enough-tickets text and the dialog stays open until
            // its close button is tapped.
            Tap(dialog.PremiumButton);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(15, inventory.GetAmountResourceByName("ticket"));
            Assert.Equal(Localization.Get("ui-not_enough_tickets"),
                player.PlayerUiController.GameScreenView.ScreenCenterView.InfoLog.TextLabel.text);
            Assert.Equal("30", dialog.PremiumPriceLabel.text);
            Assert.True(dialog.IsShown);
            Tap(dialog.CloseButton);
            Assert.False(dialog.IsShown);
        }
    }
}
