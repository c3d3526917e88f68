using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Electricity;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.MovementObjects;
using Assets.Scripts.Models.MovementObjects.Door;
using Assets.Scripts.UI.Dialog;
using Assets.Scripts.UI.GameUi.Electricity;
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
            var picks = from.ItemHolder.Amount > 1 && to.ItemHolder == null;
            from.gameObject.SendMessage("OnDragStart");
            to.gameObject.SendMessage("OnDrop", from.gameObject);
            from.gameObject.SendMessage("OnDragEnd");
            if (picks)
            {
                Tap(((MoveToInventoryPanel)gameManager.DisplayManager.ShowPanelView("MoveToInventoryPanel")).OkButton);
            }
        }

        /// <summary>
        /// Fits an electric part around the player, at the angle from the front, as a construction places one: set up from its
        /// item, a new switch or control unit registered, then initialised.
        /// </summary>
        private static T Fit<T>(GameManager gameManager, string itemName, float angle)
        {
            return Fit<T>(gameManager, (ItemConstructionCustom)FactoryManager.ItemBasePool.GetItem(itemName), angle);
        }

        private static T Fit<T>(GameManager gameManager, ItemConstructionCustom item, float angle)
        {
            var player = gameManager.LevelManager.Player.transform;
            var go = GameResourcesManager.InstantiateFromReference(item.Prefab);
            go.transform.position = player.position + Quaternion.Euler(0f, angle, 0f) * player.forward * 3f + Vector3.up;
            go.GetComponent<ConstructionCustomObject>().Init(gameManager.LevelManager.ConstructionManager, item);
            var part = go.GetComponent<ElectricitySystemPart>();
            part.SetPartTypeByItem(item);
            part.Init(gameManager, item);
            (part as ElectricSwitchComponent)?.FirstInit();
            (part as ElectricalControlUnitInteractive)?.FirstInit();
            go.Initialize(gameManager);
            return go.GetComponent<T>();
        }

        private static void LongTap(GameManager gameManager, Component target)
        {
            Camera.main.transform.LookAt(target.transform.position);
            var interaction = gameManager.LevelManager.Player.WorldInteractionController;
            interaction.ChangeUseButtonState(true);
            TestGame.Run(1.2f);
            interaction.ChangeUseButtonState(false);
        }

        private static bool Lit(ElectricConsumerComponent lamp)
        {
            return lamp.GetComponent<ElectricLampInteractive>().LightObject.gameObject.activeSelf;
        }

        private static WayPoint Point(Vector3 position)
        {
            var wayPoint = new GameObject("WayPoint").AddComponent<WayPoint>();
            wayPoint.transform.position = position;
            wayPoint.MovingType = WayPoint.MoveType.Time;
            wayPoint.MoveValue = 1f;
            return wayPoint;
        }

        /// <summary>
        /// A door of one leaf that rises 3 units when opened.
        /// </summary>
        private static Door NewDoor(Vector3 position)
        {
            var door = new GameObject("Door").AddComponent<Door>();
            var leaf = new GameObject("Leaf").AddComponent<DoorLeaf>();
            leaf.transform.parent = door.transform;
            leaf.transform.position = position;
            leaf.LinkedWayPoints = new[] {Point(position + Vector3.up * 3f), Point(position)};
            door.DoorLeaves = new[] {leaf};
            return door;
        }

        /// <summary>
        /// An object that can be used, at the angle from the player's front.
        /// </summary>
        private static T NewUsable<T>(GameManager gameManager, float angle) where T : Component
        {
            var player = gameManager.LevelManager.Player.transform;
            var go = new GameObject(typeof(T).Name);
            go.transform.position = player.position + Quaternion.Euler(0f, angle, 0f) * player.forward * 2f + Vector3.up;
            go.AddComponent<BoxCollider>();
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Joins the scene's activated objects, activators, consoles and moving objects as the
        /// island load does.
        /// </summary>
        private static void JoinScene(GameManager gameManager)
        {
            gameManager.LevelManager.ActivatedObjectsManager.Init(gameManager);
            gameManager.LevelManager.WayPointController.Init(gameManager);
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

        [Fact]
        public void TheFurnaceTakesOreAddedWhileItBurnsAndSmeltsItInThirtySeconds()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var inventory = gameManager.LevelManager.Player.InventoryController.PlayerInventory;
            inventory.AddItem("wood", 2);
            inventory.AddItem("metal_ore", 1);
            var furnace = Place<FurnaceInteractive>(gameManager, "furnace");

            Use(gameManager, furnace);
            var panel = Panel<FurnacePanel>(gameManager);
            Put(gameManager, "wood", panel.FuelInventoryPanel);
            Tap(panel.StartConvertButton);
            Put(gameManager, "metal_ore", panel.SourceInventoryPanel);
            TestGame.Run(29);
            Assert.Equal(new[] {"-", "-"}, Items(furnace.DestinationInventory));
            TestGame.Run(2);

            Assert.Equal(new[] {"metal_fragment x2", "-"}, Items(furnace.DestinationInventory));
            Assert.Equal(new[] {"-", "-"}, Items(furnace.SourceInventory));
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void TheWellFillsOneBottleEveryThirtySecondsAndStopsWhenTheSourceIsEmpty()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            gameManager.LevelManager.Player.InventoryController.PlayerInventory.AddItem("empty_bottle", 2);
            var well = Place<WellInteractive>(gameManager, "well");

            Use(gameManager, well);
            var panel = Panel<WellPanel>(gameManager);
            Put(gameManager, "empty_bottle", panel.SourceInventoryPanel);
            Tap(panel.StartConvertButton);
            TestGame.Run(31);
            Assert.Equal(new[] {"water_bottle x1", "-"}, Items(well.DestinationInventory));
            TestGame.Run(30);

            Assert.Equal(new[] {"water_bottle x2", "-"}, Items(well.DestinationInventory));
            Assert.False(well.GetWorkStatus().OnProgress);
            Assert.True(panel.StartConvertButton.activeSelf);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void TheRepairBenchChargesTheRecipeByWearAndGivesTheItemBackWhole()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var inventory = gameManager.LevelManager.Player.InventoryController.PlayerInventory;
            inventory.AddItem(FactoryManager.ItemHolderFactory.GetItem("stone_hatchet", 1, 0.5f));
            inventory.AddItem("wood", 10);
            inventory.AddItem("stone", 4);
            var bench = Place<RepairbenchController>(gameManager, "repairbench");

            Use(gameManager, bench);
            var panel = Panel<RepairbenchPanel>(gameManager);
            Put(gameManager, "stone_hatchet", panel.SourceInventoryPanel);
            Assert.Equal("x4", panel.RecipeView.RecipeItemViewList[0].AmountLabel.text);
            Assert.Equal("x1", panel.RecipeView.RecipeItemViewList[1].AmountLabel.text);
            Tap(panel.StartConvertButton);
            Assert.Equal(6, inventory.GetAmountResourceByName("wood"));
            Assert.Equal(3, inventory.GetAmountResourceByName("stone"));
            TestGame.Run(121, 1f);

            var repaired = bench.DestinationInventory.Slots[0].PlacedItem;
            Assert.Equal("stone_hatchet", repaired.Item.Names[0]);
            Assert.Equal(1f, repaired.Condition);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void TheBloodClearingStationSpendsOnePlasmaAPressHoweverOftenItWasOpened()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var player = gameManager.LevelManager.Player;
            player.InventoryController.PlayerInventory.AddItem("plasma", 3);
            var infection = player.PlayerStatsController.Infection;
            infection.UpdateStat(50f - infection.CurrentValue);
            var station = Place<BloodClearingStationInteractive>(gameManager, "blood_clearing_station");

            Use(gameManager, station);
            Use(gameManager, station);
            var panel = Panel<BloodClearingStationPanel>(gameManager);
            Put(gameManager, "plasma", panel.BloodInventoryPanel);
            Tap(panel.StartBloodClearingButton);

            Assert.Equal(new[] {"plasma x2"}, Items(station.BloodInventory));
            Assert.Equal(40f, infection.CurrentValue);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void ASkipCostsThePriceOfTheTimeLeftAndNeedsMoreMoneyThanThat()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            gameManager.LevelManager.Player.InventoryController.PlayerInventory.AddItem("empty_bottle", 2);
            var well = Place<WellInteractive>(gameManager, "well");
            Use(gameManager, well);
            var panel = Panel<WellPanel>(gameManager);
            Put(gameManager, "empty_bottle", panel.SourceInventoryPanel);
            Tap(panel.StartConvertButton);
            TestGame.Run(16);

            Assert.Equal("10", panel.ConvertStatusWidget.SkipPriceLabel.text);
            gameManager.GameMoney.WriteMoney(10, 0);
            Tap(panel.ConvertStatusWidget.SkipButton);
            Assert.Equal(new[] {"-", "-"}, Items(well.DestinationInventory));
            Assert.Equal(10, gameManager.GameMoney.GetMoneyAmount());
            gameManager.GameMoney.WriteMoney(25, 0);
            Tap(panel.ConvertStatusWidget.SkipButton);
            Assert.Equal(new[] {"water_bottle x1", "-"}, Items(well.DestinationInventory));
            Assert.Equal(15, gameManager.GameMoney.GetMoneyAmount());
            Assert.Equal(0f, well.GetWorkStatus().CurrentResourceConversionTime);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void ALightlyWornItemCostsOneOfEachResourceAndNothingIsTakenWhenOneIsMissing()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var inventory = gameManager.LevelManager.Player.InventoryController.PlayerInventory;
            inventory.AddItem(FactoryManager.ItemHolderFactory.GetItem("stone_hatchet", 1, 0.9f));
            inventory.AddItem("wood", 3);
            var bench = Place<RepairbenchController>(gameManager, "repairbench");
            Use(gameManager, bench);
            var panel = Panel<RepairbenchPanel>(gameManager);
            Put(gameManager, "stone_hatchet", panel.SourceInventoryPanel);

            Assert.Equal("x1", panel.RecipeView.RecipeItemViewList[0].AmountLabel.text);
            Assert.Equal("x1", panel.RecipeView.RecipeItemViewList[1].AmountLabel.text);
            Tap(panel.StartConvertButton);
            Assert.False(bench.GetWorkStatus().OnProgress);
            Assert.Equal(3, inventory.GetAmountResourceByName("wood"));
            inventory.AddItem("stone", 1);
            Tap(panel.StartConvertButton);
            Assert.True(bench.GetWorkStatus().OnProgress);
            Assert.Equal(2, inventory.GetAmountResourceByName("wood"));
            Assert.Equal(0, inventory.GetAmountResourceByName("stone"));
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void PartsLinkedThroughTheirDialogsRunTheGeneratorOnTankFuelAndLightTheSwitchedOnLamp()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            gameManager.LevelManager.Player.InventoryController.PlayerInventory.AddItem("fuel_cell", 2);
            var ecu = Fit<ElectricalControlUnitInteractive>(gameManager, "electrical_control_unit", -30f);
            var generator = Fit<ElectricGeneratorInteractive>(gameManager, "electrical_generator", 0f);
            var tank = Fit<FuelTankInteractive>(gameManager, "fuel_tank", 30f);
            var electricSwitch = Fit<ElectricSwitchComponent>(gameManager, "switch", 60f);
            var lamp = Fit<ElectricConsumerComponent>(gameManager, "lamp", 90f);

            LongTap(gameManager, electricSwitch);
            Object.FindObjectOfType<ElectricSwitchDialogView>().PopupList.value = ecu.Id;
            Use(gameManager, lamp);
            Object.FindObjectOfType<ElectricConsumerDialogView>().PopupList.value = electricSwitch.LineId;
            Use(gameManager, generator);
            Object.FindObjectOfType<GeneratorDialogView>().PopupList.value = ecu.Id;
            Use(gameManager, tank);
            var tankPanel = Panel<FuelTankPanel>(gameManager);
            tankPanel.PopupList.value = ecu.Id;
            Put(gameManager, "fuel_cell", tankPanel.SourceInventoryPanel);
            Assert.False(Lit(lamp));
            Use(gameManager, electricSwitch);
            LongTap(gameManager, ecu);

            Assert.Equal("ECU_0_0", electricSwitch.LineId);
            Assert.Equal(EcuState.Working, ecu.State);
            Assert.True(generator.IsWorking);
            Assert.True(Lit(lamp));
            Assert.Equal(new[] {"fuel_cell x1"}, Items(tank.SourceInventory));
            Assert.Equal(new[] {"empty_fuel_cell x1"}, Items(tank.DestinationInventory));
            var ecuDialog = Object.FindObjectOfType<ElectricalControlUnitDialogView>();
            Assert.Equal("100/100", ecuDialog.ProducePowerLabel.text);
            Assert.Equal("10/10", ecuDialog.PowerConsumptionLabel.text);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void AControlUnitShortOfPowerOrFuelDarkensItsLampsAndWorksAgainOnceItHasThem()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            gameManager.LevelManager.Player.InventoryController.PlayerInventory.AddItem("fuel_cell", 1);
            var ecu = Fit<ElectricalControlUnitInteractive>(gameManager, "electrical_control_unit", -30f);
            var tank = Fit<FuelTankInteractive>(gameManager, "fuel_tank", 30f);
            var electricSwitch = Fit<ElectricSwitchComponent>(gameManager, "switch", 60f);
            var lamp = Fit<ElectricConsumerComponent>(gameManager, "lamp", 90f);
            electricSwitch.OnEcuChanged(ecu);
            lamp.OnChangeSwitch(electricSwitch);
            tank.OnEcuChanged(ecu);
            Use(gameManager, electricSwitch);
            TestGame.Run(0.2f);
            Assert.Equal(EcuState.NotEnoughPower, ecu.State);
            Assert.False(Lit(lamp));

            var generator = Fit<ElectricGeneratorInteractive>(gameManager, "electrical_generator", 0f);
            generator.OnEcuChanged(ecu);
            Use(gameManager, ecu);
            TestGame.Run(0.2f);
            Assert.Equal(EcuState.Working, ecu.State);
            Assert.True(Lit(lamp));
            TestGame.Run(1f);
            Assert.Equal(EcuState.NotEnoughFuel, ecu.State);
            Assert.False(Lit(lamp));
            Assert.True(generator.IsWorking);

            Use(gameManager, tank);
            Put(gameManager, "fuel_cell", Panel<FuelTankPanel>(gameManager).SourceInventoryPanel);
            TestGame.Run(1.2f);
            Assert.Equal(EcuState.Working, ecu.State);
            Assert.True(Lit(lamp));
            Assert.Equal(new[] {"empty_fuel_cell x1"}, Items(tank.DestinationInventory));
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void ASwitchCutsOnlyItsLineAndTheMainSwitchStopsEveryRunningGenerator()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var smallGenerator = new ItemConstructionCustom(new JSONObject(
                "{\"names\": [\"electrical_generator\"], \"prefab\": \"ElectricalGenerator\", \"electric_part_type\": \"generator\", \"power\": 10}"));
            var ecu = Fit<ElectricalControlUnitInteractive>(gameManager, "electrical_control_unit", -90f);
            var generators = new[] {Fit<ElectricGeneratorInteractive>(gameManager, smallGenerator, -60f), Fit<ElectricGeneratorInteractive>(gameManager, smallGenerator, -30f)};
            var switches = new[] {Fit<ElectricSwitchComponent>(gameManager, "switch", 0f), Fit<ElectricSwitchComponent>(gameManager, "switch", 30f)};
            var lamps = new[] {Fit<ElectricConsumerComponent>(gameManager, "lamp", 60f), Fit<ElectricConsumerComponent>(gameManager, "lamp", 90f)};
            for (int i = 0; i < 2; i++)
            {
                generators[i].OnEcuChanged(ecu);
                switches[i].OnEcuChanged(ecu);
                lamps[i].OnChangeSwitch(switches[i]);
                Use(gameManager, switches[i]);
            }
            TestGame.Run(0.2f);
            Assert.All(generators, generator => Assert.True(generator.IsWorking));
            Assert.All(lamps, lamp => Assert.True(Lit(lamp)));

            Use(gameManager, switches[0]);
            TestGame.Run(0.2f);
            Assert.False(Lit(lamps[0]));
            Assert.True(Lit(lamps[1]));
            Assert.Equal(10f, ecu.CurrentPowerConsumption);
            Use(gameManager, switches[0]);
            Use(gameManager, ecu);
            TestGame.Run(0.2f);

            Assert.Equal(EcuState.NotEnoughPower, ecu.State);
            Assert.DoesNotContain(generators, generator => generator.IsWorking);
            Assert.DoesNotContain(lamps, Lit);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void AButtonAndAKeycardOpenTheirDoorsAConsoleRunsAPlatformAndTheWorldGateOpensAtNight()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var door = NewDoor(new Vector3(0f, 0f, 30f));
            var button = NewUsable<InteractiveActivator>(gameManager, -60f);
            button.LinkedObject = door;
            var cardDoor = NewDoor(new Vector3(5f, 0f, 30f));
            var reader = NewUsable<ColorKeycardActivator>(gameManager, -20f);
            reader.LinkedObject = cardDoor;
            reader.RequiredItems = new[] {"keycard_green"};
            var platform = new GameObject("Platform").AddComponent<MovingObject>();
            var start = Point(new Vector3(-5f, 0f, 30f));
            var end = Point(new Vector3(-5f, 0f, 40f));
            start.NextPoint = end;
            end.NextPoint = start;
            end.Delay = 1f;
            platform.LinkedWayPoints = new[] {end};
            var console = NewUsable<BaseConsole>(gameManager, 20f);
            console.LinkedObjects = new BaseActivatedObject[] {platform.gameObject.AddComponent<Platform>()};
            var gate = new GameObject("WorldGate").AddComponent<WorldGateController>();
            gate.DoorObject = NewDoor(new Vector3(0f, 0f, -30f));
            gate.DoorLowPolyObject = NewDoor(new Vector3(0f, 0f, -30f));
            JoinScene(gameManager);
            gate.Init(gameManager);
            var gameTime = gameManager.LevelManager.WorldController.GameTimeController;
            gameTime.SetCurrentCycleTime(gameTime.GetFullCycleTime() * 0.5f);

            Use(gameManager, button);
            Use(gameManager, reader);
            Use(gameManager, console);
            Tap(Object.FindObjectOfType<ConsolePlayScreenView>().ObjectButtons[0]);
            TestGame.Run(1.5f);
            Assert.Equal(3f, door.DoorLeaves[0].transform.position.y, 3);
            Assert.Equal(3f, cardDoor.DoorLeaves[0].transform.position.y, 3);
            Assert.Equal(40f, platform.transform.position.z, 3);
            Assert.False(gate.DoorObject.ActivatedState);
            TestGame.Run(1f);
            Assert.InRange(platform.transform.position.z, 31f, 39f);
            gameTime.SetCurrentCycleTime(gameTime.GetFullCycleTime() * 0.9f);
            TestGame.Run(1.5f);

            Assert.True(gate.DoorObject.ActivatedState);
            Assert.Equal(3f, gate.DoorObject.DoorLeaves[0].transform.position.y, 3);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void AKeycardReaderOfAnotherColourKeepsItsDoorShutAndNamesTheCardItNeeds()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var door = NewDoor(new Vector3(0f, 0f, 30f));
            var reader = NewUsable<ColorKeycardActivator>(gameManager, 0f);
            reader.LinkedObject = door;
            reader.RequiredItems = new[] {"keycard_red"};
            JoinScene(gameManager);

            Use(gameManager, reader);
            TestGame.Run(1.5f);

            Assert.False(door.ActivatedState);
            Assert.Equal(0f, door.DoorLeaves[0].transform.position.y);
            Assert.Equal(string.Format(Localization.Get("requierd_item"), Localization.Get("itm-keycard_red")),
                gameManager.LevelManager.Player.PlayerUiController.GameScreenView.ScreenCenterView.InfoLog.TextLabel.text);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
    }
}
