/*
 * Drives placed interactives through the gestures a player uses and checks what comes out. Each
 * test boots a game with Start and builds objects with Place, Foundation and Fit or from bare
 * GameObjects. It then acts through Use, LongTap, Put and Tap while TestGame.Run advances game
 * time. Assertions read inventories through Items, lamp light through Lit, and also work status,
 * money and the electricity registry. Every helper works on _game, so Start must run first, and
 * each test ends with AssertNoErrors over the errors collected since boot.
 */
using System.Collections.Generic;
using System.IO;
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
        /// <summary>
        /// Handed to BootTests.Boot on every Start, so one list serves every boot in a test until
        /// AssertNoErrors reads it.
        /// </summary>
        private readonly List<string> _errors = new List<string>();
        private GameManager _game;

        /// <summary>
        /// kit is read as name and amount pairs, so ("wood", "7", "raw_meat", "2") adds 7 wood and
        /// 2 raw_meat to the player's inventory, and an odd count would index past the end. Calling
        /// Start again with the same dataPath replaces _game with a fresh boot, which the save
        /// tests use to reload.
        /// </summary>
        private void Start(string dataPath = null, params string[] kit)
        {
            _game = BootTests.Boot(_errors, dataPath);
            for (int i = 0; i < kit.Length; i += 2)
            {
                _game.LevelManager.Player.InventoryController.PlayerInventory.AddItem(kit[i], int.Parse(kit[i + 1]));
            }
        }

        private void AssertNoErrors()
        {
            // The failure message puts each collected error on its own line, so a failure shows
            // all of them.
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        private static string[] Items(Inventory inventory)
        {
            // One string per slot, in slot order: "-" for an empty slot, otherwise the item's
            // first name, " x" and the amount, as in "wood x1".
            return inventory.Slots.Select(slot => slot.PlacedItem == null ? "-" : slot.PlacedItem.Item.Names[0] + " x" + slot.PlacedItem.Amount).ToArray();
        }

        private static void Tap(GameObject go)
        {
            // Calls the click handler directly, passing the object itself, without going through
            // input.
            UIEventListener.Get(go).onClick(go);
        }

        /// <summary>
        /// Puts an item's prefab on the ground before the player, registered and initialised as the
        /// ground items manager does it.
        /// </summary>
        private T Place<T>(string itemName)
        {
            var item = FactoryManager.ItemBasePool.GetItem(itemName);
            var go = GameResourcesManager.InstantiateFromReference(item.Prefab);
            go.transform.position = new Vector3(0f, 0f, 2f);
            _game.LevelManager.GroundPlacedItemsManager.ItemPlaced(item, go);
            go.Initialize(_game);
            // GetComponent returns null when the prefab lacks T, so a wrong type shows up as a
            // null reference at first use.
            return go.GetComponent<T>();
        }

        /// <summary>
        /// A foundation before the player, as construction mode places one; its placers hide as the
        /// mode ends when the player puts the item away.
        /// </summary>
        private ConstructionObject Foundation()
        {
            var constructions = _game.LevelManager.ConstructionManager;
            var item = (ItemConstruction)FactoryManager.ItemBasePool.GetItem("wood_foundation");
            var foundation = GameResourcesManager.InstantiateFromReference(item.Prefab).GetComponent<ConstructionObject>();
            foundation.transform.position = new Vector3(0f, 0f, 3f);
            // Init hands the foundation its manager and item before PlaceObject registers it.
            foundation.Init(constructions, item);
            constructions.PlaceObject(foundation);
            constructions.SetConstructionMode(false);
            return foundation;
        }

        /// <summary>
        /// Fits the part on the foundation's placer at the point (x, 1) of its face.
        /// </summary>
        private static T Fit<T>(ConstructionObject foundation, string itemName, float x, ItemConstructionCustom item = null)
        {
            var placer = foundation.GetComponentInChildren<ConstructionCustomPartPlacer>();
            // When item is given, itemName is not read, which lets tests pass null together with a
            // custom ItemConstructionCustom.
            foundation.PlaceCustomObject(item ?? (ItemConstructionCustom)FactoryManager.ItemBasePool.GetItem(itemName), placer, new Vector3(x, 1f, 3f));
            // The new part is taken as the placer's last child, so this relies on each fitted part
            // being appended after the parts fitted before it.
            return placer.transform.GetChild(placer.transform.childCount - 1).GetComponent<T>();
        }

        /// <summary>
        /// Looks at the object and taps the use button.
        /// </summary>
        private void Use(Component target)
        {
            // Turning the main camera to the target decides what the use button acts on, so
            // targets must sit far enough apart that each look lands on one object.
            Camera.main.transform.LookAt(target.transform.position);
            _game.LevelManager.Player.WorldInteractionController.UseButtonClicked();
        }

        private void LongTap(Component target)
        {
            Camera.main.transform.LookAt(target.transform.position);
            var interaction = _game.LevelManager.Player.WorldInteractionController;
            interaction.ChangeUseButtonState(true);
            // The button stays down across 1.2 seconds of game time before release. Tests open the
            // switch and control unit dialogs this way and toggle those parts with a plain Use.
            TestGame.Run(1.2f);
            interaction.ChangeUseButtonState(false);
        }

        /// <summary>
        /// Drags the player's bag stack of the item onto the first slot of a panel, taking all of it.
        /// </summary>
        private void Put(string itemName, InventorySlotsPanel panel)
        {
            var bag = _game.LevelManager.Player.PlayerUiController.GameScreenView.PlayerPanel.BagInventorySlotsPanel;
            var from = bag.InventorySlotViewControllers.First(view => view.ItemHolder != null && view.ItemHolder.Item.Names[0] == itemName);
            var to = panel.InventorySlotViewControllers[0];
            // Read before the drop, since the drop changes both holders. A stack of more than one
            // going into an empty slot raises a MoveToInventoryPanel that needs OK; otherwise no
            // confirmation is tapped.
            var picks = from.ItemHolder.Amount > 1 && to.ItemHolder == null;
            // The three messages follow a real drag in order: start on the source, drop on the
            // target carrying the source, then end on the source.
            from.gameObject.SendMessage("OnDragStart");
            to.gameObject.SendMessage("OnDrop", from.gameObject);
            from.gameObject.SendMessage("OnDragEnd");
            if (picks)
            {
                // Example: seven wood going into the campfire's empty fuel slot sets picks, so OK
                // is tapped and all seven move.
                Tap(((MoveToInventoryPanel)_game.DisplayManager.ShowPanelView("MoveToInventoryPanel")).OkButton);
            }
        }

        private T Panel<T>()
        {
            // Finds the first T under the player panel's child root, which is the panel the last
            // Use opened.
            return _game.LevelManager.Player.PlayerUiController.GameScreenView.PlayerPanel.RootForChildPanels.GetComponentInChildren<T>();
        }

        private static bool Lit(ElectricConsumerComponent lamp)
        {
            // A lamp counts as lit when its light object's GameObject is active in itself,
            // whatever its parents are.
            return lamp.GetComponent<ElectricLampInteractive>().LightObject.gameObject.activeSelf;
        }

        private static WayPoint Point(Vector3 position)
        {
            var wayPoint = new GameObject("WayPoint").AddComponent<WayPoint>();
            wayPoint.transform.position = position;
            // Time movement with value 1 is what gives NewDoor its one-second rise and the
            // platform its one-second legs.
            wayPoint.MovingType = WayPoint.MoveType.Time;
            wayPoint.MoveValue = 1f;
            return wayPoint;
        }

        /// <summary>
        /// A door of one leaf that rises 3 units in a second when opened.
        /// </summary>
        private static Door NewDoor(float x)
        {
            var door = new GameObject("Door").AddComponent<Door>();
            var leaf = new GameObject("Leaf").AddComponent<DoorLeaf>();
            leaf.transform.position = new Vector3(x, 0f, 30f);
            // The raised point comes first and the rest point second. The door test reads y = 3 as
            // open and y = 0 as shut.
            leaf.LinkedWayPoints = new[] {Point(leaf.transform.position + Vector3.up * 3f), Point(leaf.transform.position)};
            door.DoorLeaves = new[] {leaf};
            return door;
        }

        private static T NewUsable<T>(float x) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.position = new Vector3(x, 1f, 2f);
            // Each object sits at (x, 1, 2) with a BoxCollider for Use's look-at to land on, and
            // tests give each one a different x.
            go.AddComponent<BoxCollider>();
            return go.AddComponent<T>();
        }

        [Fact]
        public void TheCampfireCooksMeatBurningOneWoodEveryTwentySecondsAndStopsWithoutWood()
        {
            // Seven wood and two raw meat in the bag; Put moves each stack through the
            // confirmation.
            Start(null, "wood", "7", "raw_meat", "2");
            var campfire = Place<CampFireInteractive>("campfire");

            Use(campfire);
            var panel = Panel<CampfirePanel>();
            Put("wood", panel.FuelInventoryPanel);
            Put("raw_meat", panel.SourceInventoryPanel);
            Tap(panel.StartConvertButton);
            // After 119 seconds one wood of seven is left, so six were taken at 0, 20, 40, 60, 80
            // and 100 s, and no meat is cooked yet.
            TestGame.Run(119);
            Assert.Equal(new[] {"-", "-"}, Items(campfire.DestinationInventory));
            Assert.Equal(new[] {"wood x1"}, Items(campfire.FuelInventory));
            TestGame.Run(2);
            // Two seconds later the first meat is done and the seventh wood is gone, putting the
            // first meat at 120 s.
            Assert.Equal(new[] {"cooked_meat x1", "-"}, Items(campfire.DestinationInventory));
            Assert.Equal(new[] {"-"}, Items(campfire.FuelInventory));
            // With no wood left the fire stops during these 20 seconds. The second meat stays as
            // the item in process with about 20 s of conversion time, and the 19 to 21 range
            // allows for frame timing.
            TestGame.Run(20);

            var status = campfire.GetWorkStatus();
            Assert.False(status.OnProgress);
            Assert.Equal("raw_meat", status.ItemProcessing.Names[0]);
            Assert.InRange(status.CurrentResourceConversionTime, 19f, 21f);
            Assert.True(panel.StartConvertButton.activeSelf);
            AssertNoErrors();
        }

        [Fact]
        public void AStoppedCampfireSkipsForExactlyItsPriceAndPricesTheNextMeatInFull()
        {
            // Only one wood, so the fire cannot burn long enough for both meats and the skip
            // decides the first.
            Start(null, "wood", "1", "raw_meat", "2");
            var campfire = Place<CampFireInteractive>("campfire");

            Use(campfire);
            var panel = Panel<CampfirePanel>();
            Put("wood", panel.FuelInventoryPanel);
            Put("raw_meat", panel.SourceInventoryPanel);
            Tap(panel.StartConvertButton);
            TestGame.Run(15);
            Tap(panel.StopConvertButton);
            var status = campfire.GetWorkStatus();
            // The balance is set to exactly the shown skip price, so a zero balance after the skip
            // shows that exactly that much was taken.
            _game.GameMoney.WriteMoney(status.SkipPrice, 0);
            Tap(panel.ConvertStatusWidget.SkipButton);

            Assert.Equal(new[] {"cooked_meat x1", "-"}, Items(campfire.DestinationInventory));
            Assert.Equal(0, _game.GameMoney.GetMoneyAmount());
            Assert.Equal("raw_meat", status.ItemProcessing.Names[0]);
            // After the skip the second meat is next and is priced in full, at 10.
            Assert.Equal(10, status.SkipPrice);
            AssertNoErrors();
        }

        [Fact]
        public void TheFurnaceTakesOreAddedWhileItBurnsAndSmeltsItInThirtySeconds()
        {
            Start(null, "wood", "2", "metal_ore", "1");
            var furnace = Place<FurnaceInteractive>("furnace");

            Use(furnace);
            var panel = Panel<FurnacePanel>();
            Put("wood", panel.FuelInventoryPanel);
            // Started with only fuel in place; the ore arrives afterwards and must still be picked
            // up.
            Tap(panel.StartConvertButton);
            Put("metal_ore", panel.SourceInventoryPanel);
            // At 29 s nothing is smelted, and by 31 s the one ore has become two metal fragments,
            // bracketing the thirty seconds.
            TestGame.Run(29);
            Assert.Equal(new[] {"-", "-"}, Items(furnace.DestinationInventory));
            TestGame.Run(2);

            Assert.Equal(new[] {"metal_fragment x2", "-"}, Items(furnace.DestinationInventory));
            Assert.Equal(new[] {"-", "-"}, Items(furnace.SourceInventory));
            AssertNoErrors();
        }

        [Fact]
        public void AStoppedFurnaceSkipsForExactlyItsPriceAndPricesTheNextOreInFull()
        {
            Start(null, "wood", "1", "metal_ore", "2");
            var furnace = Place<FurnaceInteractive>("furnace");

            Use(furnace);
            var panel = Panel<FurnacePanel>();
            Put("wood", panel.FuelInventoryPanel);
            Put("metal_ore", panel.SourceInventoryPanel);
            Tap(panel.StartConvertButton);
            TestGame.Run(15);
            Tap(panel.StopConvertButton);
            var status = furnace.GetWorkStatus();
            _game.GameMoney.WriteMoney(status.SkipPrice, 0);
            Tap(panel.ConvertStatusWidget.SkipButton);

            Assert.Equal(new[] {"metal_fragment x2", "-"}, Items(furnace.DestinationInventory));
            Assert.Equal(0, _game.GameMoney.GetMoneyAmount());
            Assert.Equal("metal_ore", status.ItemProcessing.Names[0]);
            // The same steps as the campfire case, with ore; the next ore's full price is also 10.
            Assert.Equal(10, status.SkipPrice);
            AssertNoErrors();
        }

        /// <summary>
        /// A placed well opened by use, with two empty bottles put in and started, or first
        /// started empty.
        /// </summary>
        private WellInteractive StartTheWellWithTwoBottles(out WellPanel panel, bool startedEmpty = false)
        {
            // Two empty bottles in the bag move as one stack, so Put taps OK.
            Start(null, "empty_bottle", "2");
            var well = Place<WellInteractive>("well");
            Use(well);
            panel = Panel<WellPanel>();
            // Tapping start while the source is still empty is the case the second well test
            // checks.
            if (startedEmpty)
            {
                Tap(panel.StartConvertButton);
            }
            Put("empty_bottle", panel.SourceInventoryPanel);
            Tap(panel.StartConvertButton);
            return well;
        }

        [Fact]
        public void TheWellFillsOneBottleEveryThirtySecondsAndStopsWhenTheSourceIsEmpty()
        {
            var well = StartTheWellWithTwoBottles(out var panel);
            // One bottle is filled after 31 s and the second 30 s later. That empties the source,
            // after which the well is not in progress and shows its start button again.
            TestGame.Run(31);
            Assert.Equal(new[] {"water_bottle x1", "-"}, Items(well.DestinationInventory));
            TestGame.Run(30);

            Assert.Equal(new[] {"water_bottle x2", "-"}, Items(well.DestinationInventory));
            Assert.False(well.GetWorkStatus().OnProgress);
            Assert.True(panel.StartConvertButton.activeSelf);
            AssertNoErrors();
        }

        [Fact]
        public void AWellStartedEmptyStaysStoppedAndTakesTheBottlesOnTheNextStart()
        {
            // The empty start is tapped first. The 31 s run then yields one filled bottle, so the
            // later start after Put is the one that took the bottles.
            var well = StartTheWellWithTwoBottles(out _, true);
            TestGame.Run(31);

            Assert.Equal(new[] {"water_bottle x1", "-"}, Items(well.DestinationInventory));
            AssertNoErrors();
        }

        [Fact]
        public void ASkipCostsThePriceOfTheTimeLeftAndNeedsThatMuchMoney()
        {
            var well = StartTheWellWithTwoBottles(out var panel);
            TestGame.Run(16);

            // At 16 s of a 30 s fill, with 14 s left, the label reads 10.
            Assert.Equal("10", panel.ConvertStatusWidget.SkipPriceLabel.text);
            _game.GameMoney.WriteMoney(9, 0);
            // With 9 against a price of 10 the tap changes nothing: no bottle, and the balance
            // stays at 9.
            Tap(panel.ConvertStatusWidget.SkipButton);
            Assert.Equal(new[] {"-", "-"}, Items(well.DestinationInventory));
            Assert.Equal(9, _game.GameMoney.GetMoneyAmount());
            _game.GameMoney.WriteMoney(10, 0);
            Tap(panel.ConvertStatusWidget.SkipButton);
            Assert.Equal(new[] {"water_bottle x1", "-"}, Items(well.DestinationInventory));
            Assert.Equal(0, _game.GameMoney.GetMoneyAmount());
            // After the paid skip the next bottle starts from zero conversion time.
            Assert.Equal(0f, well.GetWorkStatus().CurrentResourceConversionTime);
            AssertNoErrors();
        }

        [Fact]
        public void AStoppedWellSkippedPricesTheNextBottleInFull()
        {
            var well = StartTheWellWithTwoBottles(out var panel);
            TestGame.Run(16);
            Tap(panel.StopConvertButton);
            _game.GameMoney.WriteMoney(10, 0);
            Tap(panel.ConvertStatusWidget.SkipButton);

            Assert.Equal(new[] {"water_bottle x1", "-"}, Items(well.DestinationInventory));
            Assert.Equal("empty_bottle", well.GetWorkStatus().ItemProcessing.Names[0]);
            // The stop at 16 s does not carry into the next price. The second bottle shows the
            // full price of 20, against the 10 paid for 14 s left.
            Assert.Equal(20, well.GetWorkStatus().SkipPrice);
            AssertNoErrors();
        }

        [Fact]
        public void TheRepairBenchChargesTheRecipeByWearOnlyWhenAllIsThereAndGivesTheItemBackWhole()
        {
            Start(null, "wood", "10");
            var inventory = _game.LevelManager.Player.InventoryController.PlayerInventory;
            // A hatchet at condition 0.5, the value later checked to come back as 1.
            inventory.AddItem(FactoryManager.ItemHolderFactory.GetItem("stone_hatchet", 1, 0.5f));
            var bench = Place<RepairbenchController>("repairbench");

            Use(bench);
            var panel = Panel<RepairbenchPanel>();
            Put("stone_hatchet", panel.SourceInventoryPanel);
            // The recipe labels read 4 and 1, matching the 4 wood and 1 stone taken further down.
            Assert.Equal("x4", panel.RecipeView.RecipeItemViewList[0].AmountLabel.text);
            Assert.Equal("x1", panel.RecipeView.RecipeItemViewList[1].AmountLabel.text);
            // With no stone in the bag the start is refused: nothing runs and all 10 wood stay.
            Tap(panel.StartConvertButton);
            Assert.False(bench.GetWorkStatus().OnProgress);
            Assert.Equal(10, inventory.GetAmountResourceByName("wood"));
            inventory.AddItem("stone", 4);
            Tap(panel.StartConvertButton);
            // Once stone is there the start charges the whole recipe at once: wood goes from 10 to
            // 6 and stone from 4 to 3.
            Assert.Equal(6, inventory.GetAmountResourceByName("wood"));
            Assert.Equal(3, inventory.GetAmountResourceByName("stone"));
            // After 121 s the repaired hatchet is in the first destination slot at full condition.
            TestGame.Run(121, 1f);

            var repaired = bench.DestinationInventory.Slots[0].PlacedItem;
            Assert.Equal("stone_hatchet", repaired.Item.Names[0]);
            Assert.Equal(1f, repaired.Condition);
            AssertNoErrors();
        }

        [Fact]
        public void AStoppedRepairGoesOnWhenStartedAgainAndSkipsForExactlyItsPrice()
        {
            Start(null, "wood", "10", "stone", "4");
            _game.LevelManager.Player.InventoryController.PlayerInventory.AddItem(FactoryManager.ItemHolderFactory.GetItem("stone_hatchet", 1, 0.5f));
            var bench = Place<RepairbenchController>("repairbench");

            Use(bench);
            var panel = Panel<RepairbenchPanel>();
            Put("stone_hatchet", panel.SourceInventoryPanel);
            Tap(panel.StartConvertButton);
            TestGame.Run(30, 1f);
            Tap(panel.StopConvertButton);
            // A second start after the stop puts the bench back in progress, and 30 more seconds
            // run before the skip.
            Tap(panel.StartConvertButton);
            Assert.True(bench.GetWorkStatus().OnProgress);
            TestGame.Run(30, 1f);
            // Money is set to exactly the current skip price, and the zero balance afterwards
            // shows the skip took exactly that.
            _game.GameMoney.WriteMoney(bench.GetWorkStatus().SkipPrice, 0);
            Tap(panel.ConvertStatusWidget.SkipButton);

            Assert.Equal(1f, bench.DestinationInventory.Slots[0].PlacedItem.Condition);
            Assert.Equal(0, _game.GameMoney.GetMoneyAmount());
            AssertNoErrors();
        }

        [Fact]
        public void TheBloodClearingStationSpendsOnePlasmaAPressHoweverOftenItWasOpened()
        {
            Start(null, "plasma", "3");
            var infection = _game.LevelManager.Player.PlayerStatsController.Infection;
            // UpdateStat is given the difference from 50, taking infection to 50 from whatever
            // value the boot set.
            infection.UpdateStat(50f - infection.CurrentValue);
            var station = Place<BloodClearingStationInteractive>("blood_clearing_station");

            Use(station);
            // Using the station twice opens it twice, and one press must still spend only one
            // plasma.
            Use(station);
            var panel = Panel<BloodClearingStationPanel>();
            Put("plasma", panel.BloodInventoryPanel);
            Tap(panel.StartBloodClearingButton);

            Assert.Equal(new[] {"plasma x2"}, Items(station.BloodInventory));
            // Infection goes from 50 to 40 for the one plasma spent, and 3 plasma leave 2.
            Assert.Equal(40f, infection.CurrentValue);
            AssertNoErrors();
        }

        [Fact]
        public void ABloodClearingStationSpendsNoPlasmaWhenAnotherStationIsStarted()
        {
            Start(null, "plasma", "1");
            var infection = _game.LevelManager.Player.PlayerStatsController.Infection;
            infection.UpdateStat(50f - infection.CurrentValue);
            var first = Place<BloodClearingStationInteractive>("blood_clearing_station");
            var second = Place<BloodClearingStationInteractive>("blood_clearing_station");

            // Use is called on the components directly, not through the camera, because Place puts
            // both stations at the same spot.
            first.Use();
            var panel = Panel<BloodClearingStationPanel>();
            Put("plasma", panel.BloodInventoryPanel);
            // A second plasma goes to the bag after the first one has moved into the first
            // station.
            _game.LevelManager.Player.InventoryController.PlayerInventory.AddItem("plasma", 1);
            second.Use();
            // The panel found earlier is used again; after second.Use it fills the second
            // station's inventory.
            Put("plasma", panel.BloodInventoryPanel);
            Tap(panel.StartBloodClearingButton);

            // The first station keeps its plasma and the second station's is spent, with infection
            // again at 40. The press therefore acts only on the station opened last.
            Assert.Equal(new[] {"plasma x1"}, Items(first.BloodInventory));
            Assert.Equal(new[] {"-"}, Items(second.BloodInventory));
            Assert.Equal(40f, infection.CurrentValue);
            AssertNoErrors();
        }

        [Fact]
        public void PartsLinkedThroughTheirDialogsRunTheGeneratorOnTankFuelAndLightTheSwitchedOnLamp()
        {
            // Two fuel cells in the bag, later moved as one stack into the tank.
            Start(null, "fuel_cell", "2");
            var foundation = Foundation();
            // Parts are fitted 1.5 apart along the foundation face, so each Use lands on one part.
            var ecu = Fit<ElectricalControlUnitInteractive>(foundation, "electrical_control_unit", -3f);
            var generator = Fit<ElectricGeneratorInteractive>(foundation, "electrical_generator", -1.5f);
            var tank = Fit<FuelTankInteractive>(foundation, "fuel_tank", 0f);
            var electricSwitch = Fit<ElectricSwitchComponent>(foundation, "switch", 1.5f);
            var lamp = Fit<ElectricConsumerComponent>(foundation, "lamp", 3f);

            LongTap(electricSwitch);
            // Setting the popup value is the dialog's link choice. "ECU_0" is the unit's id, and
            // "ECU_0_0" is the line id of the first switch linked to it.
            Object.FindObjectOfType<ElectricSwitchDialogView>().PopupList.value = "ECU_0";
            Use(lamp);
            Object.FindObjectOfType<ElectricConsumerDialogView>().PopupList.value = "ECU_0_0";
            Use(generator);
            Object.FindObjectOfType<GeneratorDialogView>().PopupList.value = "ECU_0";
            Use(tank);
            var tankPanel = Panel<FuelTankPanel>();
            tankPanel.PopupList.value = "ECU_0";
            Put("fuel_cell", tankPanel.SourceInventoryPanel);
            // The lamp stays dark until the plain Use below turns the switch on.
            Assert.False(Lit(lamp));
            Use(electricSwitch);
            // The long tap opens the unit's dialog, whose labels are read below.
            LongTap(ecu);

            Assert.Equal(EcuState.Working, ecu.State);
            Assert.True(generator.IsWorking);
            Assert.True(Lit(lamp));
            Assert.Equal(new[] {"fuel_cell x1"}, Items(tank.SourceInventory));
            Assert.Equal(new[] {"empty_fuel_cell x1"}, Items(tank.DestinationInventory));
            var ecuDialog = Object.FindObjectOfType<ElectricalControlUnitDialogView>();
            // The unit produces "100/100" and consumes "10/10", the single lamp's draw.
            Assert.Equal("100/100", ecuDialog.ProducePowerLabel.text);
            Assert.Equal("10/10", ecuDialog.PowerConsumptionLabel.text);
            AssertNoErrors();
        }

        [Fact]
        public void TheDialogsLinkASecondSwitchAndLampToTheUnitAndLineTheFirstWereLinkedTo()
        {
            Start();
            var foundation = Foundation();
            var ecu = Fit<ElectricalControlUnitInteractive>(foundation, "electrical_control_unit", -3f);
            // Both switches pick "ECU_0", and the first one becomes line ECU_0_0.
            var switches = new[] {Fit<ElectricSwitchComponent>(foundation, "switch", -1.5f), Fit<ElectricSwitchComponent>(foundation, "switch", 0f)};
            var lamps = new[] {Fit<ElectricConsumerComponent>(foundation, "lamp", 1.5f), Fit<ElectricConsumerComponent>(foundation, "lamp", 3f)};
            foreach (var electricSwitch in switches)
            {
                LongTap(electricSwitch);
                Object.FindObjectOfType<ElectricSwitchDialogView>().PopupList.value = "ECU_0";
            }
            foreach (var lamp in lamps)
            {
                Use(lamp);
                Object.FindObjectOfType<ElectricConsumerDialogView>().PopupList.value = "ECU_0_0";
            }

            Assert.All(switches, electricSwitch => Assert.Same(ecu, electricSwitch.ParentEcu));
            // Both lamps chose ECU_0_0, the first switch's line, so both hang on switches[0].
            Assert.All(lamps, lamp => Assert.Same(switches[0], lamp.ParentSwitch));
            AssertNoErrors();
        }

        [Fact]
        public void ASwitchMovedToAUnitWhoseIdBeginsAnotherUnitsIdTakesALineOfItsNewUnit()
        {
            Start();
            var foundation = Foundation();
            // Eleven units are fitted in order at positions -5 to 5, and the test indexes them as
            // ids ECU_0 to ECU_10.
            var ecus = Enumerable.Range(0, 11).Select(i => Fit<ElectricalControlUnitInteractive>(foundation, "electrical_control_unit", i - 5f)).ToArray();
            var switches = new[] {Fit<ElectricSwitchComponent>(foundation, "switch", -1f), Fit<ElectricSwitchComponent>(foundation, "switch", 1f)};
            switches[0].OnEcuChanged(ecus[10]);
            switches[0].OnEcuChanged(ecus[1]);
            switches[1].OnEcuChanged(ecus[10]);

            Assert.Equal("ECU_1_0", switches[0].LineId);
            Assert.Equal("ECU_10_0", switches[1].LineId);
            // The registry must map ECU_10_0 to the second switch, not keep the first switch under
            // that id.
            Assert.Same(switches[1], _game.LevelManager.ElectricityManager.GetSwitchById("ECU_10_0"));
            AssertNoErrors();
        }

        [Fact]
        public void ThePanelLinksASecondFuelTankToTheUnitTheFirstWasLinkedTo()
        {
            Start();
            var foundation = Foundation();
            var ecu = Fit<ElectricalControlUnitInteractive>(foundation, "electrical_control_unit", -3f);
            // Both tanks are linked through the tank panel's popup rather than a dialog.
            var tanks = new[] {Fit<FuelTankInteractive>(foundation, "fuel_tank", 0f), Fit<FuelTankInteractive>(foundation, "fuel_tank", 3f)};
            foreach (var tank in tanks)
            {
                Use(tank);
                Panel<FuelTankPanel>().PopupList.value = "ECU_0";
            }

            Assert.All(tanks, tank => Assert.Same(ecu, tank.ParentEcu));
            AssertNoErrors();
        }

        [Fact]
        public void AFoundationHoldingAGeneratorIsBrokenWithItByACrowbar()
        {
            Start();
            var foundation = Foundation();
            var generator = Fit<ElectricGeneratorInteractive>(foundation, "electrical_generator", 0f);

            // A crowbar hit on the foundation; running 0.2 s lets the break take effect before the
            // checks.
            foundation.Hit(FactoryManager.ItemBasePool.GetItem("crowbar"), 0f);
            TestGame.Run(0.2f);

            Assert.Empty(_game.LevelManager.ConstructionManager.Constructions);
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // generator went with its foundation.
            Assert.True(generator == null);
            AssertNoErrors();
        }

        [Fact]
        public void AControlUnitShortOfPowerOrFuelDarkensItsLampAndWorksAgainOnceItHasThem()
        {
            // The one fuel cell is in the bag, not the tank, so the unit runs dry soon after it
            // starts.
            Start(null, "fuel_cell", "1");
            var foundation = Foundation();
            var ecu = Fit<ElectricalControlUnitInteractive>(foundation, "electrical_control_unit", -3f);
            var tank = Fit<FuelTankInteractive>(foundation, "fuel_tank", 0f);
            var electricSwitch = Fit<ElectricSwitchComponent>(foundation, "switch", 1.5f);
            var lamp = Fit<ElectricConsumerComponent>(foundation, "lamp", 3f);
            // Links are made by calling the change handlers directly instead of going through the
            // dialogs.
            electricSwitch.OnEcuChanged(ecu);
            lamp.OnChangeSwitch(electricSwitch);
            tank.OnEcuChanged(ecu);
            Use(electricSwitch);
            TestGame.Run(0.2f);
            // There is no generator yet, so the unit reports NotEnoughPower and the lamp stays
            // dark even with the switch on.
            Assert.Equal(EcuState.NotEnoughPower, ecu.State);
            Assert.False(Lit(lamp));

            var generator = Fit<ElectricGeneratorInteractive>(foundation, "electrical_generator", -1.5f);
            generator.OnEcuChanged(ecu);
            // The unit is used once the generator is linked, and 0.2 s later it works and the lamp
            // lights.
            Use(ecu);
            TestGame.Run(0.2f);
            Assert.Equal(EcuState.Working, ecu.State);
            Assert.True(Lit(lamp));
            // A second later the empty tank shows as NotEnoughFuel: the lamp goes dark while the
            // generator still counts as working.
            TestGame.Run(1f);
            Assert.Equal(EcuState.NotEnoughFuel, ecu.State);
            Assert.False(Lit(lamp));
            Assert.True(generator.IsWorking);

            Use(tank);
            // A single cell moves without a confirmation. After 1.2 s the unit works again and the
            // cell's empty sits in the tank's destination.
            Put("fuel_cell", Panel<FuelTankPanel>().SourceInventoryPanel);
            TestGame.Run(1.2f);
            Assert.Equal(EcuState.Working, ecu.State);
            Assert.True(Lit(lamp));
            Assert.Equal(new[] {"empty_fuel_cell x1"}, Items(tank.DestinationInventory));
            AssertNoErrors();
        }

        [Fact]
        public void TheControlUnitStartsItsSmallestGeneratorThatCoversTheDemandFirst()
        {
            Start();
            // A custom generator item with power 10, the same as the lamp's draw shown as "10/10"
            // in the first network test.
            var smallGenerator = new ItemConstructionCustom(new JSONObject(
                "{\"names\": [\"electrical_generator\"], \"prefab\": \"ElectricalGenerator\", \"electric_part_type\": \"generator\", \"power\": 10}"));
            var foundation = Foundation();
            var ecu = Fit<ElectricalControlUnitInteractive>(foundation, "electrical_control_unit", 0f);
            var electricSwitch = Fit<ElectricSwitchComponent>(foundation, "switch", 1.5f);
            var lamp = Fit<ElectricConsumerComponent>(foundation, "lamp", 3f);
            // generators[0] is the stock generator and generators[1] the small one; Fit takes the
            // given item and ignores the null name.
            var generators = new[] {Fit<ElectricGeneratorInteractive>(foundation, "electrical_generator", -3f), Fit<ElectricGeneratorInteractive>(foundation, null, -1.5f, smallGenerator)};
            electricSwitch.OnEcuChanged(ecu);
            lamp.OnChangeSwitch(electricSwitch);
            foreach (var generator in generators)
            {
                generator.OnEcuChanged(ecu);
            }
            Use(electricSwitch);
            TestGame.Run(0.2f);

            Assert.True(Lit(lamp));
            // Only the small generator runs: its 10 covers the lamp's 10. The stock one, which
            // produced 100 in the first network test, stays off.
            Assert.False(generators[0].IsWorking);
            Assert.True(generators[1].IsWorking);
            AssertNoErrors();
        }

        [Fact]
        public void TheFuelTankGivesAnEmptyCellForEachCellTakenAndTakesNoneWithoutRoomForTheEmpties()
        {
            Start();
            var tank = Fit<FuelTankInteractive>(Foundation(), "fuel_tank", 0f);
            // Ten cells go straight into the source, without the panel.
            tank.SourceInventory.AddItemsPack(FactoryManager.ItemBasePool.GetItem("fuel_cell"), 10);

            // Taking two cells gives two empties, one for each cell.
            Assert.True(tank.TryGetFuelCells(2));
            Assert.Equal(new[] {"empty_fuel_cell x2"}, Items(tank.DestinationInventory));
            // Eight more empties make ten in the destination's single slot, which leaves no room
            // in this test for further empties.
            tank.DestinationInventory.AddItemsPack(FactoryManager.ItemBasePool.GetItem("empty_fuel_cell"), 8);
            // With no room the call takes nothing: the source stays at 8 and the destination at
            // 10.
            Assert.False(tank.TryGetFuelCells());
            Assert.Equal(new[] {"fuel_cell x8"}, Items(tank.SourceInventory));
            Assert.Equal(new[] {"empty_fuel_cell x10"}, Items(tank.DestinationInventory));
            AssertNoErrors();
        }

        [Fact]
        public void TheControlUnitsDialogClosesOnItsSecondOpeningToo()
        {
            Start();
            var ecu = Fit<ElectricalControlUnitInteractive>(Foundation(), "electrical_control_unit", 0f);
            // Two rounds, because the close button must work on a dialog opened a second time as
            // well as the first.
            for (var opening = 1; opening <= 2; opening++)
            {
                LongTap(ecu);
                var dialog = Object.FindObjectOfType<ElectricalControlUnitDialogView>();
                Tap(dialog.CloseButton);
                Assert.False(dialog.IsShown);
            }
            AssertNoErrors();
        }

        [Fact]
        public void ASwitchCutsOnlyItsLineAndTheMainSwitchStopsEveryRunningGenerator()
        {
            Start();
            // The same 10-power generator item as above; two of them are needed to cover two lamps
            // drawing 10 each.
            var smallGenerator = new ItemConstructionCustom(new JSONObject(
                "{\"names\": [\"electrical_generator\"], \"prefab\": \"ElectricalGenerator\", \"electric_part_type\": \"generator\", \"power\": 10}"));
            var foundation = Foundation();
            var ecu = Fit<ElectricalControlUnitInteractive>(foundation, "electrical_control_unit", 0f);
            var switches = new[] {Fit<ElectricSwitchComponent>(foundation, "switch", -1.5f), Fit<ElectricSwitchComponent>(foundation, "switch", 1.5f)};
            var lamps = new[] {Fit<ElectricConsumerComponent>(foundation, "lamp", -3f), Fit<ElectricConsumerComponent>(foundation, "lamp", 3f)};
            var generators = new[] {Fit<ElectricGeneratorInteractive>(foundation, null, -4.5f, smallGenerator), Fit<ElectricGeneratorInteractive>(foundation, null, 4.5f, smallGenerator)};
            for (int i = 0; i < 2; i++)
            {
                generators[i].OnEcuChanged(ecu);
                switches[i].OnEcuChanged(ecu);
                lamps[i].OnChangeSwitch(switches[i]);
                Use(switches[i]);
            }
            // Each generator, switch and lamp trio is linked and switched on. After 0.2 s both
            // generators run for the 20 of demand and both lamps are lit.
            TestGame.Run(0.2f);
            Assert.All(generators, generator => Assert.True(generator.IsWorking));
            Assert.All(lamps, lamp => Assert.True(Lit(lamp)));

            // Switching the first line off darkens only its lamp and drops consumption to 10.
            Use(switches[0]);
            TestGame.Run(0.2f);
            Assert.False(Lit(lamps[0]));
            Assert.True(Lit(lamps[1]));
            Assert.Equal(10f, ecu.CurrentPowerConsumption);
            Use(switches[0]);
            // The first switch is turned back on, and then Use on the unit acts as the main
            // switch. Every generator stops, the unit reports NotEnoughPower and both lamps go
            // dark.
            Use(ecu);
            TestGame.Run(0.2f);

            Assert.Equal(EcuState.NotEnoughPower, ecu.State);
            Assert.DoesNotContain(generators, generator => generator.IsWorking);
            Assert.DoesNotContain(lamps, Lit);
            AssertNoErrors();
        }

        [Fact]
        public void ANetworkIsSavedAndComesBackLinkedInTheOrderItNeedsAndRunning()
        {
            // A fresh data path, so the save and reload here use their own files.
            var dataPath = TestGame.NewDataPath();
            Start(dataPath);
            var foundation = Foundation();
            // Parts are fitted in reverse of their link order, lamp first and unit last. After the
            // reload the links must come back even though each part was fitted before what it
            // links to.
            var lamp = Fit<ElectricConsumerComponent>(foundation, "lamp", 3f);
            var electricSwitch = Fit<ElectricSwitchComponent>(foundation, "switch", 1.5f);
            var tank = Fit<FuelTankInteractive>(foundation, "fuel_tank", 0f);
            var generator = Fit<ElectricGeneratorInteractive>(foundation, "electrical_generator", -1.5f);
            var ecu = Fit<ElectricalControlUnitInteractive>(foundation, "electrical_control_unit", -3f);
            electricSwitch.OnEcuChanged(ecu);
            lamp.OnChangeSwitch(electricSwitch);
            tank.OnEcuChanged(ecu);
            generator.OnEcuChanged(ecu);
            tank.SourceInventory.AddItemsPack(FactoryManager.ItemBasePool.GetItem("fuel_cell"), 2);
            // Switch turns the switch on directly, and 1.5 s of running lets the unit start and
            // draw fuel before the save.
            electricSwitch.Switch();
            TestGame.Run(1.5f);
            _game.DataManager.SaveLoadManager.SaveGame(false);

            // A second Start on the same path replaces _game with a boot that loads the save.
            Start(dataPath);

            // After the reload, references are taken afresh from the scene and the registry.
            var placer = Object.FindObjectOfType<ConstructionCustomPartPlacer>();
            ecu = _game.LevelManager.ElectricityManager.GetEcuById("ECU_0");
            Assert.Same(placer.GetComponentInChildren<ElectricalControlUnitInteractive>(), ecu);
            Assert.Equal(EcuState.Working, ecu.State);
            electricSwitch = placer.GetComponentInChildren<ElectricSwitchComponent>();
            Assert.Same(ecu, electricSwitch.ParentEcu);
            Assert.Equal("ECU_0_0", electricSwitch.LineId);
            Assert.True(electricSwitch.State);
            Assert.True(Lit(placer.GetComponentInChildren<ElectricConsumerComponent>()));
            Assert.True(placer.GetComponentInChildren<ElectricGeneratorInteractive>().IsWorking);
            tank = placer.GetComponentInChildren<FuelTankInteractive>();
            Assert.Same(ecu, tank.ParentEcu);
            // Both cells are found as empties after the save and reload.
            Assert.Equal(new[] {"empty_fuel_cell x2"}, Items(tank.DestinationInventory));
            AssertNoErrors();
        }

        [Fact]
        public void AUnitAndASwitchLoadedWithTakenIdsAndBrokenLeaveThePartsHoldingThoseIdsRegistered()
        {
            var dataPath = TestGame.NewDataPath();
            Start(dataPath);
            var foundation = Foundation();
            var ecu = Fit<ElectricalControlUnitInteractive>(foundation, "electrical_control_unit", -3f);
            Fit<ElectricalControlUnitInteractive>(foundation, "electrical_control_unit", -1.5f);
            Fit<ElectricSwitchComponent>(foundation, "switch", 0f).OnEcuChanged(ecu);
            Fit<ElectricSwitchComponent>(foundation, "switch", 1.5f).OnEcuChanged(ecu);
            _game.DataManager.SaveLoadManager.SaveGame(false);
            // The save gives the second unit and the second switch the ids of the first ones.
            var save = Path.Combine(dataPath, "save.json");
            // The switch key is spelled LinedId in the save; each search string must match the
            // saved text exactly, or Replace leaves the file unchanged.
            File.WriteAllText(save, File.ReadAllText(save).Replace("\"Id\":\"ECU_1\"", "\"Id\":\"ECU_0\"").Replace("\"LinedId\":\"ECU_0_1\"", "\"LinedId\":\"ECU_0_0\""));

            Start(dataPath);
            var electricity = _game.LevelManager.ElectricityManager;
            ecu = electricity.GetEcuById("ECU_0");
            var electricSwitch = electricity.GetSwitchById("ECU_0_0");
            var crowbar = FactoryManager.ItemBasePool.GetItem("crowbar");
            // Exactly one unit and one switch differ from the registered ones, and Single throws
            // if that does not hold. Those duplicates are broken with a crowbar.
            Object.FindObjectsOfType<ElectricalControlUnitInteractive>().Single(unit => unit != ecu).GetComponent<ConstructionCustomObject>().Hit(crowbar, 0f);
            Object.FindObjectsOfType<ElectricSwitchComponent>().Single(part => part != electricSwitch).GetComponent<ConstructionCustomObject>().Hit(crowbar, 0f);
            TestGame.Run(0.2f);

            // The registry must still return the survivors after the duplicates holding the same
            // ids were broken, and the switch keeps its unit.
            Assert.NotNull(ecu);
            Assert.Same(ecu, electricity.GetEcuById("ECU_0"));
            Assert.Same(ecu, electricSwitch.ParentEcu);
            Assert.Same(electricSwitch, electricity.GetSwitchById("ECU_0_0"));
            AssertNoErrors();
        }

        [Fact]
        public void ButtonsAndKeycardsOpenTheirDoorsAConsoleRunsAPlatformAndTheWorldGateOpensAtNight()
        {
            Start();
            // A plain button opens one door and two keycard readers open a green and a red door.
            // All doors sit at z 30 at different x.
            var door = NewDoor(0f);
            var button = NewUsable<InteractiveActivator>(-2f);
            button.LinkedObject = door;
            var greenDoor = NewDoor(5f);
            var greenReader = NewUsable<ColorKeycardActivator>(-0.7f);
            greenReader.LinkedObject = greenDoor;
            // RequiredItems names the keycard each reader asks for.
            greenReader.RequiredItems = new[] {"keycard_green"};
            var redDoor = NewDoor(10f);
            var redReader = NewUsable<ColorKeycardActivator>(0.7f);
            redReader.LinkedObject = redDoor;
            redReader.RequiredItems = new[] {"keycard_red"};
            var platform = new GameObject("Platform").AddComponent<MovingObject>();
            var start = Point(new Vector3(-5f, 0f, 30f));
            var end = Point(new Vector3(-5f, 0f, 40f));
            start.NextPoint = end;
            end.NextPoint = start;
            end.Delay = 1f;
            // The points form a loop from start to end and back, with a one-second wait at end,
            // and the platform is pointed at end first.
            platform.LinkedWayPoints = new[] {end};
            var console = NewUsable<BaseConsole>(2f);
            console.LinkedObjects = new BaseActivatedObject[] {platform.gameObject.AddComponent<Platform>()};
            var gate = new GameObject("WorldGate").AddComponent<WorldGateController>();
            gate.DoorObject = NewDoor(-10f);
            gate.DoorLowPolyObject = NewDoor(-10f);
            // The managers and the gate are initialised only after every door, point, platform and
            // gate exists.
            _game.LevelManager.ActivatedObjectsManager.Init(_game);
            _game.LevelManager.WayPointController.Init(_game);
            gate.Init(_game);
            var gameTime = _game.LevelManager.WorldController.GameTimeController;
            // Half of the full cycle is a time at which the gate stays shut; 0.9 of it, set later,
            // is one at which it opens.
            gameTime.SetCurrentCycleTime(gameTime.GetFullCycleTime() * 0.5f);

            Use(button);
            Use(greenReader);
            Use(redReader);
            Use(console);
            // Tapping the console's first object button sets the linked platform going.
            Tap(Object.FindObjectOfType<ConsolePlayScreenView>().ObjectButtons[0]);
            TestGame.Run(1.5f);
            // The precision argument of 3 compares the raised leaf to three decimals after the
            // one-second rise.
            Assert.Equal(3f, door.DoorLeaves[0].transform.position.y, 3);
            Assert.Equal(3f, greenDoor.DoorLeaves[0].transform.position.y, 3);
            // The red door stays at rest, and the info log shows the required-item message built
            // from the localised red keycard name.
            Assert.Equal(0f, redDoor.DoorLeaves[0].transform.position.y);
            Assert.Equal(string.Format(Localization.Get("requierd_item"), Localization.Get("itm-keycard_red")),
                _game.LevelManager.Player.PlayerUiController.GameScreenView.ScreenCenterView.InfoLog.TextLabel.text);
            // At 1.5 s the platform has reached end at z 40 and is waiting out its 1 s delay.
            Assert.Equal(40f, platform.transform.position.z, 3);
            Assert.False(gate.DoorObject.ActivatedState);
            TestGame.Run(1f);
            // One second later it is between the points, heading back toward start.
            Assert.InRange(platform.transform.position.z, 31f, 39f);
            gameTime.SetCurrentCycleTime(gameTime.GetFullCycleTime() * 0.9f);
            TestGame.Run(1.5f);

            // 1.5 s after the time moves to 0.9 of the cycle, the gate is activated and its leaf
            // is raised 3 units.
            Assert.True(gate.DoorObject.ActivatedState);
            Assert.Equal(3f, gate.DoorObject.DoorLeaves[0].transform.position.y, 3);
            AssertNoErrors();
        }
    }
}
