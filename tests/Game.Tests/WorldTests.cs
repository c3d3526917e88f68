/*
 * Play-mode tests that boot the island game, drive it through the same UI delegates a player would
 * use (quick slots, attack, use, rotate, move stick), then assert on world state. The time,
 * weather, building, ground-item, car, turret, water, farming, airdrop, resource-spawn and
 * save-model systems are each covered. Many tests save through the save-load manager into a fresh
 * data path and boot again on that path, so what they check after the reload has gone through the
 * save files. Every test passes one error list to each boot and asserts at the end that it is
 * empty, so an error logged by any boot fails the test.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.BaseBuildings;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Controllers.World.Technics.Turret;
using Assets.Scripts.Controllers.World.Underwater;
using Assets.Scripts.Controllers.World.Wheather;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.StaticEnviroment;
using Assets.Scripts.UI.GameUi.Electricity;
using Assets.Scripts.UI.GameUi.InteractiveItemDialogs;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Helper methods at the top give each test the same input path. Select fills a quick slot and
    /// taps it, LookAt aims the camera, TestGame.Run advances frames and Attack or
    /// TestGame.PressUse acts. Tests depend on that order: an action only sees the aim after frames
    /// have run.
    /// </summary>
    public class WorldTests
    {
        /// <summary>
        /// Starts the game with the island scene's objects (prefab descriptions under
        /// Prefabs/World, kept through the scene load) and collects the errors logged.
        /// </summary>
        private static GameManager Boot(List<string> errors, string dataPath = null, params (string, Vector3)[] sceneObjects)
        {
            // Each tuple names a prefab under Prefabs/World and its spawn position.
            // DontDestroyOnLoad keeps the instance alive through the scene load that Boot
            // performs, so tests can place extra objects before the game starts.
            return BootTests.Boot(errors, dataPath, () =>
            {
                foreach (var (name, position) in sceneObjects)
                {
                    Object.DontDestroyOnLoad(Object.Instantiate(Resources.Load<GameObject>("Prefabs/World/" + name), position, Quaternion.identity));
                }
            });
        }

        private static void Tap(GameObject go)
        {
            // Calls the onClick delegate directly instead of going through touch input. If the
            // control has no click handler, the null delegate invocation throws.
            UIEventListener.Get(go).onClick(go);
        }

        /// <summary>
        /// Puts the item into a free quick slot and taps it.
        /// </summary>
        private static void Select(GameManager gameManager, string itemName, int amount = 1)
        {
            // The item goes into the real quick-slot inventory first, so the slot views can then
            // find it. Names[0] is treated as the item's identifying name throughout these tests.
            var player = gameManager.LevelManager.Player;
            player.InventoryController.PlayerInventory.QuickSlots.Add(FactoryManager.ItemHolderFactory.GetItem(itemName, amount));
            var slots = player.PlayerUiController.GameScreenView.QuickSlotsPanel.InventorySlotViewControllers;
            // First throws if no slot view shows the item, for example when the quick slots are
            // full. If the same item is already in another slot, the first matching view is the
            // one tapped.
            Tap(slots.First(slot => slot.ItemHolder != null && slot.ItemHolder.Item.Names[0] == itemName).gameObject);
        }

        private static void Attack(GameManager gameManager)
        {
            // Tapping attack also places a held template or toggles a car headlight in the tests
            // below; what it does depends on what the player currently holds or drives.
            Tap(gameManager.LevelManager.Player.PlayerUiController.GameScreenView.ActionButtons.AttackButton);
        }

        /// <summary>
        /// Takes the item in hand, turns it a quarter with the rotate button if asked, looks at the point
        /// and taps attack to place it there.
        /// </summary>
        private static void PlaceAt(GameManager gameManager, string itemName, Vector3 point, int amount = 1, bool turned = false)
        {
            // The item must be in hand before the rotate button can turn its template and before
            // the aim matters, so selection comes first.
            Select(gameManager, itemName, amount);
            if (turned)
            {
                Tap(gameManager.LevelManager.Player.PlayerUiController.GameScreenView.ConstructionButtons.RotateItemButton);
            }
            LookAt(point);
            // Gives the game 0.2 s of frames after the camera turn and before the attack, so the
            // placement uses the aim set by LookAt rather than the previous one.
            TestGame.Run(0.2f);
            Attack(gameManager);
        }

        /// <summary>
        /// The player's camera, at his eyes, looks at the point.
        /// </summary>
        private static void LookAt(Vector3 point)
        {
            // Camera.main is the first enabled camera tagged MainCamera, so this only aims the
            // player if the player's camera carries that tag.
            Camera.main.transform.LookAt(point);
        }

        /// <summary>
        /// Puts the thumb on the move stick and pushes it by the delta (100 is full); null lets go.
        /// </summary>
        private static void Stick(GameManager gameManager, Vector2? push)
        {
            var area = gameManager.LevelManager.Player.PlayerUiController.GameScreenView.Joystick.MoveArea;
            // onPress gets true when there is a push and false for null, so Stick(null) releases
            // the thumb without dragging.
            UIEventListener.Get(area).onPress(area, push.HasValue);
            if (push.HasValue)
            {
                // The drag delta is passed unscaled; (0, 100) pushes straight forward and (50,
                // 100) pushes forward and halfway to the right.
                UIEventListener.Get(area).onDrag(area, push.Value);
            }
        }

        private static void Save(GameManager gameManager)
        {
            // Every save test calls this before booting again on the same data path; the false
            // argument is passed as it stands.
            gameManager.DataManager.SaveLoadManager.SaveGame(false);
        }

        [Fact]
        public void TheClockTurnsADayOf1200SecondsIntoTheNextMonthAndTheSkyAndTheSunFollow()
        {
            var errors = new List<string>();
            // No data path, so the game starts new; time is then set by hand rather than waiting
            // for a full day.
            var gameManager = Boot(errors);
            var world = gameManager.LevelManager.WorldController;
            var time = world.GameTimeController;
            // Day 59 counted from 0 is February 28 in a 365-day year (31 January days plus 28
            // February days make 59). Half a second before the 1200 s day ends, one second of play
            // should roll over into March.
            time.SetCurrentGameDay(59);
            time.SetCurrentCycleTime(1199.5f);

            // 1199.5 + 1 = 1200.5 wraps to day 60 with about 0.5 s into the new cycle, which the
            // asserts below accept as the range 0.4 to 0.6.
            TestGame.Run(1);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(60, time.GetCurrentGameDay());
            Assert.Equal("March", time.MonthName);
            Assert.Equal(1, time.MonthDay);
            Assert.InRange(time.GetCurrentCycleTime(), 0.4f, 0.6f);
            // 630 of 1200 s is 0.525 of a day, or 12.6 hours, which is 12:36. The sky controller
            // is checked to report the same 12.6 hours.
            time.SetCurrentCycleTime(630f);
            TestGame.Run(0.1f);
            Assert.Equal((12, 36, 5), (time.Hours, time.Minutes, time.CurrentTemp));
            Assert.Equal(12.6f, world.SkyTimeChangeController.SkyController.Cycle.Hour, 1);
            var player = gameManager.LevelManager.Player.transform;
            var sun = Object.FindObjectOfType<RealSunPlaceController>().transform;
            // The sun controller is given 0.2 s to move to the new time before its offset from the
            // player is measured.
            TestGame.Run(0.2f);
            // Past noon the sun stands high over the player, a little to the west.
            Assert.InRange(sun.position.y - player.position.y, 9800f, 10000f);
            Assert.InRange(sun.position.x - player.position.x, -2000f, -1000f);
            // The year of 365 days starts again at day 0 after day 364.
            time.SetCurrentGameDay(364);
            // 1199.95 + 0.1 wraps past midnight of day 364. The calendar resets to day 0, January
            // 1, instead of counting on to 365.
            time.SetCurrentCycleTime(1199.95f);
            TestGame.Run(0.1f);
            Assert.Equal((0, "January", 1), (time.GetCurrentGameDay(), time.MonthName, time.MonthDay));
            TestGame.Run(0.2f);
            // At midnight the sun sits about 10000 units below the player, mirroring the noon
            // height checked above.
            Assert.InRange(sun.position.y - player.position.y, -10001f, -9800f);
        }

        [Fact]
        public void ARainFadesInHoldsWithLightningAndFadesOutWithinItsSpanOfTheDay()
        {
            var errors = new List<string>();
            var gameManager = Boot(errors);
            var world = gameManager.LevelManager.WorldController;
            var weather = world.WeatherManager;
            var sky = weather.SkyController;
            var sounds = gameManager.SoundManager.AudioSources;
            // With a 1200 s day, a game hour is 50 s. 600 s is noon, and a start at 601/1200 is
            // one second later.
            world.GameTimeController.SetCurrentCycleTime(600f);
            var rain = new NormalRainWeatherEvent();
            // Starts a second on, fades in for 60 game minutes (50 s), holds 120, fades out 60.
            rain.Initialize(gameManager, 601f / 1200f, 60, 120, 60);
            weather.AddWeatherEvent(rain);

            // 26 s is a little over half of the 50 s fade-in. The rain is still Starting, with
            // cloud coverage near 0.5 and emission near 500 drops.
            TestGame.Run(26f);

            Assert.Equal(WeatherStatus.Starting, rain.Status);
            Assert.True(weather.RainObject.activeSelf);
            Assert.Equal(0.5f, sky.Clouds.Coverage, 1);
            Assert.InRange(weather.RainDropsEmitter.maxEmission, 480f, 520f);
            // 700 s is 14:00. The rain started at about 12:01, so it left the fade-in at 13:01 and
            // holds until 15:01, when lightning can strike.
            world.GameTimeController.SetCurrentCycleTime(700f);
            // Lightning at full power: after 5 s a flash, then the thunder.
            Assert.Contains(Enumerable.Range(0, 80), _ =>
            {
                Frames.Step(0.1f);
                return sounds.AtmosphereFxSources.Any(source => source.IsBusy && source.SoundName.StartsWith("thunder_"));
            });
            // During the hold the clouds stay at full coverage, 0.9 to two decimals, rather than
            // the half value seen while fading in.
            Assert.Equal(0.9f, sky.Clouds.Coverage, 2);
            // 860 s is 17:12, past the fade-out ending at 16:01. The rain must have stopped and
            // its object must be off.
            world.GameTimeController.SetCurrentCycleTime(860f);
            TestGame.Run(0.2f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(WeatherStatus.Stopped, rain.Status);
            Assert.False(weather.RainObject.activeSelf);
        }

        [Fact]
        public void ARainStartedLateAtNightFlashesTheNightLightAndStopsPastMidnight()
        {
            var errors = new List<string>();
            var gameManager = Boot(errors);
            var world = gameManager.LevelManager.WorldController;
            var weather = world.WeatherManager;
            var sky = weather.SkyController;
            // 1080 s is 21:36; the rain starts one second later, at 1081/1200 of the day.
            world.GameTimeController.SetCurrentCycleTime(1080f);
            var rain = new NormalRainWeatherEvent();
            // Starts at 21:37, fades in for 60 game minutes, holds 120 and fades out 60, until 01:37.
            rain.Initialize(gameManager, 1081f / 1200f, 60, 120, 60);
            weather.AddWeatherEvent(rain);
            TestGame.Run(2f);
            // 1150 s is 23:00, inside the hold from 22:37 to 00:37, when lightning is possible at
            // night.
            world.GameTimeController.SetCurrentCycleTime(1150f);
            var nightLight = 0f;
            // Eight seconds of 0.1 s frames. The brightest night light seen is kept, because a
            // lightning flash is short and could be missed by a single read.
            for (var frame = 0; frame < 80; frame++)
            {
                Frames.Step(0.1f);
                nightLight = Mathf.Max(nightLight, sky.Night.LightIntensity);
            }
            Assert.True(sky.IsNight);
            // A flash lifts the night light to between 1 and 2; the test relies on such a flash
            // within the 80 frames.
            Assert.InRange(nightLight, 1f, 2f);
            // 60 s is 01:12, inside the fade-out that runs past midnight until 01:37. The rain is
            // still active and emitting, but below its full rate.
            world.GameTimeController.SetCurrentCycleTime(60f);
            TestGame.Run(0.2f);
            Assert.True(weather.RainObject.activeSelf);
            Assert.InRange(weather.RainDropsEmitter.maxEmission, 300f, 500f);
            // 100 s is 02:00, past the end at 01:37. The event stops even though its span crossed
            // the day boundary.
            world.GameTimeController.SetCurrentCycleTime(100f);
            TestGame.Run(0.2f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(WeatherStatus.Stopped, rain.Status);
            Assert.False(weather.RainObject.activeSelf);
        }

        [Fact]
        public void AFoundationOnTheGroundAndAWallOnItsPlacerAreSavedRebuiltAndBrokenByACrowbar()
        {
            var errors = new List<string>();
            // A fresh data path holds this test's save, so the second Boot loads exactly what Save
            // wrote.
            var dataPath = TestGame.NewDataPath();
            var gameManager = Boot(errors, dataPath);
            // The foundation is turned a quarter, so its far edge is on the right; the wall there is turned too,
            // and a switch goes on its face.
            PlaceAt(gameManager, "wood_foundation", new Vector3(0f, 0f, 1f), turned: true);
            // The first wall is placed unturned on the foundation's near face.
            PlaceAt(gameManager, "wood_wall", new Vector3(0f, 2f, 2.9f));
            PlaceAt(gameManager, "wood_wall", new Vector3(1.9f, 2f, 1f), turned: true);
            PlaceAt(gameManager, "switch", new Vector3(1.8f, 2f, 1f));
            var constructions = gameManager.LevelManager.ConstructionManager.Constructions;
            // Only the foundation and walls are listed as constructions; the switch is a
            // ConstructionCustomObject attached to a wall, not an entry in this list.
            Assert.Equal(new[] {"WoodFoundation(Clone)", "WoodWall(Clone)", "WoodWall(Clone)"}, constructions.Select(c => c.name));
            // The turned wall hangs on the foundation's right edge at x 1.9. Its Parent is the
            // foundation, which ties the wall's life to the placer it fills.
            Assert.Same(constructions[0], constructions[2].Parent);
            Assert.Equal("(1.9, 1.0, 1.0)", constructions[2].transform.position.ToString());
            Assert.Same(constructions[2], Object.FindObjectOfType<ConstructionCustomObject>().Parent);
            // Ids taken before saving must match the reloaded ones in the same order, which proves
            // constructions are restored by identity rather than rebuilt anew.
            var ids = constructions.Select(c => c.GetCommonId()).ToArray();
            Save(gameManager);

            // The same errors list is passed again, so anything logged during the reload also
            // fails the test.
            gameManager = Boot(errors, dataPath);

            constructions = gameManager.LevelManager.ConstructionManager.Constructions;
            Assert.Equal(ids, constructions.Select(c => c.GetCommonId()));
            Assert.Same(constructions[0], constructions[1].Parent);
            // Unity's Vector3 == compares within a small tolerance. The wall at z 2.9 stands at y
            // 1, raised off the foundation rather than at the aimed height of 2.
            Assert.True(constructions[1].transform.position == new Vector3(0f, 1f, 2.9f), constructions[1].transform.position.ToString());
            Assert.Equal(300f, constructions[1].GetHp());
            Assert.Same(constructions[2], Object.FindObjectOfType<ConstructionCustomObject>().Parent);
            // Single picks the placer on the far edge, at z above 2.5. It is inactive while the
            // wall occupies it.
            var placer = constructions[0].GetComponentsInChildren<ConstructionPartPlacer>(true).Single(p => p.transform.position.z > 2.5f);
            Assert.False(placer.gameObject.activeSelf);
            // The crowbar is aimed at the far-edge wall and attack is tapped once; a second of
            // frames lets the break finish.
            Select(gameManager, "crowbar");
            LookAt(new Vector3(0f, 2f, 2.9f));
            Attack(gameManager);
            TestGame.Run(1f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // After the break two constructions remain, the freed placer is active again, and the
            // wall drops a wood_plank as a world item.
            Assert.Equal(2, constructions.Count);
            Assert.True(placer.gameObject.activeSelf);
            Assert.Contains(Object.FindObjectsOfType<WorldItem>(), item => item.ItemHolder.Item.Names[0] == "wood_plank");
        }

        [Fact]
        public void AWallAimedAtTheBareGroundFloatsAtTheCarryPointAndIsNotPlaced()
        {
            var errors = new List<string>();
            var gameManager = Boot(errors);
            // Aimed at open ground with no placer, the wall template has no place to snap to.
            PlaceAt(gameManager, "wood_wall", new Vector3(0f, 0f, 2f));
            TestGame.Run(0.2f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            var template = gameManager.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController().HandsController.InstantiatedWeapon;
            // The template stays exactly at the carry point, and attack adds no construction.
            Assert.Equal(gameManager.LevelManager.Player.WorldInteractionController.CarryObjectPoint.transform.position, template.transform.position);
            Assert.Empty(gameManager.LevelManager.ConstructionManager.Constructions);
        }

        [Fact]
        public void ACampfirePlacedByItsTemplateIsRegisteredSavedAndRestored()
        {
            var errors = new List<string>();
            var dataPath = TestGame.NewDataPath();
            var gameManager = Boot(errors, dataPath);
            // Amount 2 is given so one campfire is left in the quick slot after placing, which the
            // Items check reads as "campfire x1".
            PlaceAt(gameManager, "campfire", new Vector3(0f, 0f, 2f), 2);
            // PlacedItems maps each placed object to its item name; Single also proves only one
            // entry was registered.
            var placed = gameManager.LevelManager.GroundPlacedItemsManager.PlacedItems.Single();
            Assert.Equal("campfire", placed.Value);
            Assert.Equal("(0.0, 0.0, 2.0)", placed.Key.transform.position.ToString());
            Assert.Equal("campfire x1", Items(gameManager).Single(item => item.StartsWith("campfire")));
            Save(gameManager);

            gameManager = Boot(errors, dataPath);

            // After the reload the campfire comes back with the same name and exact position.
            placed = gameManager.LevelManager.GroundPlacedItemsManager.PlacedItems.Single();
            Assert.Equal("campfire", placed.Value);
            Assert.Equal("(0.0, 0.0, 2.0)", placed.Key.transform.position.ToString());
            // A long tap carries it where the player looks, the next one puts it down there.
            LookAt(placed.Key.transform.position);
            // A 1.2 s press counts as a long press and picks the campfire up. The second long
            // press after turning the view puts it down.
            TestGame.PressUse(gameManager.LevelManager.Player, 1.2f);
            LookAt(new Vector3(1f, 0f, 3f));
            TestGame.Run(0.2f);
            TestGame.PressUse(gameManager.LevelManager.Player, 1.2f);
            TestGame.Run(1f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            var dropped = placed.Key.transform.position;
            Assert.Equal(0f, dropped.y);
            // The campfire lands on the ground at y 0 within 0.6 units of the new aim point.
            Assert.InRange((dropped - new Vector3(1f, 0f, 3f)).magnitude, 0f, 0.6f);
        }

        [Fact]
        public void ASavedGroundItemWhoseItemHasNoTemplateIsRestoredFromItsPrefab()
        {
            var errors = new List<string>();
            var gameManager = Boot(errors);
            PlaceAt(gameManager, "campfire", new Vector3(0f, 0f, 2f));
            var ground = gameManager.LevelManager.GroundPlacedItemsManager;
            // The serialized list is taken while the campfire's template is still set, then
            // replayed after the template is blanked.
            var saved = ground.GetItemsToSerialize();
            var campfire = (ItemGroundPlaced)FactoryManager.ItemBasePool.GetItem("campfire");
            var template = campfire.TemplatePrefab;
            // The pool returns a shared item definition, so blanking its TemplatePrefab affects
            // every later lookup. The finally block puts it back even if PlaceSavedItems throws.
            campfire.TemplatePrefab = string.Empty;
            try
            {
                ground.PlaceSavedItems(saved, gameManager);
            }
            finally
            {
                campfire.TemplatePrefab = template;
            }

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // Replaying the save adds a second campfire next to the first. Built from the prefab
            // path, it still lands at the saved position.
            Assert.Equal(new[] {"campfire", "campfire"}, ground.PlacedItems.Values);
            Assert.Equal("(0.0, 0.0, 2.0)", ground.PlacedItems.Keys.Last().transform.position.ToString());
        }

        [Fact]
        public void ATemplatePutAwayTakesItsMaterialAlongAndACarriedCampfireKeepsItsOwn()
        {
            var errors = new List<string>();
            var gameManager = Boot(errors);
            var hands = gameManager.LevelManager.Player.PlayerEquipmentController;
            Select(gameManager, "campfire", 2);
            // The placement selector and its material are read from the template now in hand,
            // before anything is placed.
            var template = hands.GetCurrentItemController().HandsController.InstantiatedWeapon.GetComponent<GroundPlacementRuntimePlaceSelector>();
            var material = template.TemplateMaterial;
            LookAt(new Vector3(0f, 0f, 2f));
            TestGame.Run(0.2f);
            Attack(gameManager);
            // Switching to the well puts the campfire template away.
            Select(gameManager, "well");
            TestGame.Run(0.2f);

            // Unity's overloaded == reports destroyed objects as null while the C# reference still
            // exists, so Assert.True(x == null) is used here instead of Assert.Null.
            Assert.True(template == null);
            Assert.True(material == null);
            var placed = gameManager.LevelManager.GroundPlacedItemsManager.PlacedItems.Single().Key;
            LookAt(placed.transform.position);
            // The long press carries the placed campfire, which gets its own placement selector
            // and material while it is held.
            TestGame.PressUse(gameManager.LevelManager.Player, 1.2f);
            var carried = placed.GetComponent<GroundPlacementRuntimePlaceSelector>().TemplateMaterial;
            LookAt(new Vector3(1f, 0f, 3f));
            TestGame.Run(0.2f);
            TestGame.PressUse(gameManager.LevelManager.Player, 1.2f);
            TestGame.Run(1f);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // After it is put down the selector is gone from the campfire, but the material it
            // used while carried is not destroyed.
            Assert.Null(placed.GetComponent<GroundPlacementRuntimePlaceSelector>());
            Assert.True(carried != null);
        }

        [Fact]
        public void AWellTheFittingsAndADoorWallTakenInHandShowTheirTemplatesAndArePlaced()
        {
            var errors = new List<string>();
            var gameManager = Boot(errors);
            // The well is placed on the ground first, away from the foundation, so it counts as a
            // ground item and not as a construction.
            PlaceAt(gameManager, "well", new Vector3(3f, 0f, 2f));
            PlaceAt(gameManager, "wood_foundation", new Vector3(0f, 0f, 2f));
            // The player steps onto the foundation, past its near edge's wall placer.
            gameManager.LevelManager.Player.transform.position = new Vector3(0f, 0f, 1f);
            var hands = gameManager.LevelManager.Player.PlayerEquipmentController;
            var templates = new List<string>();
            // The door wall goes on the foundation's far edge, the switch and the lamp side by side on its face,
            // then the generator and the fuel tank on the floor before it.
            foreach (var (item, point) in new[] {("wood_wall_door", new Vector3(0f, 2f, 3.9f)), ("switch", new Vector3(-1f, 2f, 3.8f)),
                ("lamp", new Vector3(1f, 2f, 3.8f)), ("electrical_generator", new Vector3(-1f, 1f, 3f)), ("fuel_tank", new Vector3(1.5f, 1f, 1f))})
            {
                Select(gameManager, item);
                LookAt(point);
                TestGame.Run(0.2f);
                // The template's name is read after the 0.2 s of frames, before attack places the
                // item; attack then consumes it.
                templates.Add(hands.GetCurrentItemController().HandsController.InstantiatedWeapon.name);
                Attack(gameManager);
            }

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // The door wall shows the plain wall template, and each fitting shows its own
            // template.
            Assert.Equal(new[] {"WoodWallTemplate(Clone)", "SwitchTemplate(Clone)", "LampTemplate(Clone)", "ElectricalGeneratorTemplate(Clone)", "FuelTankTemplate(Clone)"}, templates);
            var well = gameManager.LevelManager.GroundPlacedItemsManager.PlacedItems.Single();
            Assert.Equal(("well", "(3.0, 0.0, 2.0)"), (well.Value, well.Key.transform.position.ToString()));
            var constructions = gameManager.LevelManager.ConstructionManager.Constructions;
            // BaseItemName keeps wood_wall_door even though the door wall's template and object
            // are named as a plain wall.
            Assert.Equal(new[] {"wood_foundation", "wood_wall_door"}, constructions.Select(c => c.GetSerializedObject().BaseItemName));
            // Wall fittings attach to the wall and floor fittings to the foundation;
            // FindObjectsOfType is expected to return them in placement order.
            Assert.Equal(new[] {"Switch(Clone) on WoodWall(Clone)", "Lamp(Clone) on WoodWall(Clone)", "ElectricalGenerator(Clone) on WoodFoundation(Clone)",
                "FuelTank(Clone) on WoodFoundation(Clone)"},
                Object.FindObjectsOfType<ConstructionCustomObject>().Select(fitting => fitting.name + " on " + fitting.Parent.name));
            // The generator and the tank stand on different quarters of the floor, and the use button reaches each.
            var generator = Object.FindObjectOfType<ElectricGeneratorInteractive>();
            var tank = Object.FindObjectOfType<FuelTankInteractive>();
            Assert.InRange((tank.transform.position - generator.transform.position).magnitude, 1f, 4f);
            LookAt(generator.transform.position);
            // A 0.1 s press is a short use. Looking at the generator opens only its dialog, and
            // the tank panel opens only when the tank is the target.
            TestGame.PressUse(gameManager.LevelManager.Player, 0.1f);
            Assert.NotNull(Object.FindObjectOfType<GeneratorDialogView>());
            Assert.Null(Object.FindObjectOfType<FuelTankPanel>());
            LookAt(tank.transform.position);
            TestGame.PressUse(gameManager.LevelManager.Player, 0.1f);
            Assert.NotNull(Object.FindObjectOfType<FuelTankPanel>());
        }

        [Fact]
        public void TheCarAtItsPlacerIsRightedShowsAndRepairsItsPartsBurnsFuelAndWearsWhileDrivenAndIsSaved()
        {
            var errors = new List<string>();
            var dataPath = TestGame.NewDataPath();
            var gameManager = Boot(errors, dataPath, ("CarPlacer", new Vector3(0f, 0f, 6f)));
            var player = gameManager.LevelManager.Player;
            var car = Object.FindObjectOfType<OihCarController>();
            Assert.Equal("(0.0, 0.0, 6.0)", car.transform.position.ToString());
            // The car is tipped onto its side. After 3.5 s it is flagged as needing to be set
            // right.
            car.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
            TestGame.Run(3.5f);
            Assert.True(car.NeedRespawn);
            player.transform.position = new Vector3(0f, 0f, 11f);
            LookAt(new Vector3(0f, 0.5f, 8.5f));
            // From z 11 the player looks at a point in front of the car, and a use sets the car
            // right, bringing its roll back to 0.
            player.WorldInteractionController.UseButtonClicked();
            Assert.False(car.NeedRespawn);
            Assert.Equal(0f, car.transform.localEulerAngles.z, 1);

            // The hood shows the parts; a gas can fills the tank up.
            player.WorldInteractionController.UseButtonClicked();
            var dialog = Object.FindObjectOfType<CarConditionDialogView>();
            Assert.Equal(("ui-car_part-gasoline", "50%"), (dialog.GasolineWidget.PartNameLabel.text, dialog.GasolineWidget.ConditionLabel.text));
            var gasCan = (LiquidCanItemHolder)FactoryManager.ItemHolderFactory.GetItem("gas_can_medium");
            gasCan.FluidAmount = 20f;
            player.InventoryController.PlayerInventory.AddItem(gasCan);
            // The repair pours the whole 20 units from the can into the tank, lifting the gasoline
            // reading from 50% to 83% and leaving the can empty.
            Tap(dialog.GasolineWidget.RepairButton);
            Assert.Equal("83%", dialog.GasolineWidget.ConditionLabel.text);
            Assert.Equal(0f, gasCan.FluidAmount);
            // A body at 37.6 takes exactly the 63 metal fragments it needs and is whole, not over.
            car.CarPartsConditions[CarPartType.Body] = 37.6f;
            player.InventoryController.PlayerInventory.AddItem("metal_fragment", 63);
            Tap(dialog.BodyWidget.RepairButton);
            Assert.Equal(100f, car.CarPartsConditions[CarPartType.Body]);
            Assert.Equal(0, player.InventoryController.PlayerInventory.GetAmountResourceByName("metal_fragment"));

            player.transform.position = new Vector3(3f, 0f, 6f);
            LookAt(car.transform.position);
            // From (3, 0, 6) a short use while looking at the car gets the player in as its
            // driver.
            TestGame.PressUse(gameManager.LevelManager.Player, 0.1f);
            Assert.Same(car, player.WorldInteractionController.CarController);
            // The stick forward and to the right drives the car and turns it right.
            Stick(gameManager, new Vector2(50f, 100f));
            TestGame.Run(5f);
            Assert.InRange(car.VehicleContr.speed, 1f, 40f);
            Assert.InRange(car.transform.eulerAngles.y, 10f, 180f);
            Assert.True(car.transform.position.z > 16f);
            Assert.InRange(car.GasLevel, 49f, 49.99f);
            // Driving wears the oil below 60 and adds to the player's driven rating.
            Assert.True(car.CarPartsConditions[CarPartType.Oil] < 60f);
            Assert.True(player.PlayerStatsController.Ratings.PlayerDrived > 0f);
            car.TrunkInventory.GetInventoryList()[0].AddItemsPack(FactoryManager.ItemBasePool.GetItem("wood"), 5);
            var gas = car.GasLevel;
            var position = car.transform.position;
            Save(gameManager);

            // The return value is not needed: the reloaded car is found through FindObjectsOfType,
            // and Single proves the placer did not spawn a second car over the saved one.
            Boot(errors, dataPath, ("CarPlacer", new Vector3(0f, 0f, 6f)));

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            car = Object.FindObjectsOfType<OihCarController>().Single();
            // The reloaded gas may be up to 0.1 lower than at the save, since frames pass before
            // the check.
            Assert.InRange(car.GasLevel, gas - 0.1f, gas);
            Assert.Equal(position.ToString(), car.transform.position.ToString());
            Assert.Equal(5, car.TrunkInventory.GetInventoryList()[0].GetAmountResource(FactoryManager.ItemBasePool.GetItem("wood")));
        }

        [Fact]
        public void TheAttackButtonSwitchesTheHeadlightTheUseButtonGetsThePlayerOutToWalkAndAnEmptyTankStopsTheThrottle()
        {
            var errors = new List<string>();
            var gameManager = Boot(errors, null, ("CarPlacer", new Vector3(0f, 0f, 6f)));
            var player = gameManager.LevelManager.Player;
            var car = Object.FindObjectOfType<OihCarController>();
            player.transform.position = new Vector3(3f, 0f, 6f);
            LookAt(car.transform.position);
            TestGame.PressUse(gameManager.LevelManager.Player, 0.1f);
            var headlight = car.CarHeadlight.gameObject.activeSelf;
            // While driving, attack toggles the headlight, so the test compares against whatever
            // state it found.
            Attack(gameManager);
            Assert.NotEqual(headlight, car.CarHeadlight.gameObject.activeSelf);

            // A short use while driving gets the player out and puts him exactly at the car's exit
            // point.
            TestGame.PressUse(gameManager.LevelManager.Player, 0.1f);
            Assert.Null(player.WorldInteractionController.CarController);
            Assert.Equal(car.ExitPoint.transform.position.ToString(), player.transform.position.ToString());
            // With the player on foot the stick walks him forward; one second takes him over 2
            // units from the exit point.
            Stick(gameManager, new Vector2(0f, 100f));
            TestGame.Run(1f);
            Stick(gameManager, null);
            Assert.True((player.transform.position - car.ExitPoint.transform.position).magnitude > 2f);

            player.transform.position = new Vector3(3f, 0f, 6f);
            LookAt(car.transform.position);
            TestGame.PressUse(gameManager.LevelManager.Player, 0.1f);
            // The player gets back in with an empty tank. Full throttle then leaves the throttle
            // input and speed at 0, and the player stays in the car.
            car.GasLevel = 0f;
            Stick(gameManager, new Vector2(0f, 100f));
            TestGame.Run(2f);
            Assert.Same(car, player.WorldInteractionController.CarController);
            Assert.Equal((0f, 0f), (car.VehicleContr.throttleInput, car.VehicleContr.speed));
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void AnEnabledTurretShootsThePlayerInRangeIsSwitchedByItsActivatorAndBlowsUpWhenDestroyed()
        {
            var errors = new List<string>();
            // Away from the origin, where the terrain's tree spawner waits for a tree.
            var gameManager = Boot(errors, null, ("BunkerTurret", new Vector3(10f, 0f, 8f)));
            // Eight units in front of the turret, in its range.
            gameManager.LevelManager.Player.transform.position = new Vector3(10f, 0f, 0f);
            var health = gameManager.LevelManager.Player.PlayerStatsController.Health;
            var turret = Object.FindObjectOfType<BunkerTurret>();
            var activator = turret.GetComponent<TurrelActivator>();
            // The first Activate call leaves the player unhurt for 3 s and the second makes the
            // turret fire, so the calls alternate the turret's state.
            activator.Activate();
            var full = health.CurrentValue;
            TestGame.Run(3f);
            Assert.Equal(full, health.CurrentValue);

            activator.Activate();
            TestGame.Run(3f);
            // A pistol bullet's 20 points at 0.1 every half second.
            Assert.InRange(full - health.CurrentValue, 10f, 12f);
            // The player moves to 3 units from the turret, inside the blast of its destruction.
            gameManager.LevelManager.Player.transform.position = new Vector3(10f, 0f, 5f);
            var ammo = FactoryManager.ItemBasePool.GetItem("ammo_rifle");
            var beforeBlast = health.CurrentValue;
            // Two rifle hits destroy the turret. The 10 points of blast damage are dealt within
            // these calls, so afterBlast already includes them.
            turret.Hit(ammo, 1f);
            turret.Hit(ammo, 1f);
            var afterBlast = health.CurrentValue;
            TestGame.Run(2f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(TurrelState.Destroyed, turret.State);
            Assert.True(turret.BrokenTurelModel.activeSelf);
            Assert.Equal(10f, beforeBlast - afterBlast, 1);
            // Once destroyed, the turret deals no more damage over the next 2 s.
            Assert.Equal(afterBlast, health.CurrentValue);
        }

        [Fact]
        public void ACeilingTurretHangsUpsideDownAndItsPatrolLookPitchesTheGunKeepingItsTurn()
        {
            var errors = new List<string>();
            BootTests.Boot(errors, null, () =>
            {
                // The turret is set up before the game starts: hung at y 3, typed as a ceiling
                // turret, with its gun turned 90 degrees about y.
                var placed = Object.Instantiate(Resources.Load<GameObject>("Prefabs/World/BunkerTurret"), new Vector3(10f, 3f, 8f), Quaternion.identity).GetComponent<BunkerTurret>();
                placed.Type = TurrelType.Ceiling;
                placed.Gun.localEulerAngles = new Vector3(0f, 90f, 0f);
                Object.DontDestroyOnLoad(placed.gameObject);
            });
            var turret = Object.FindObjectOfType<BunkerTurret>();
            // The first patrol look comes 6 seconds after the start and turns the gun over a second.
            TestGame.Run(3.5f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // An up vector with y at -1 means the turret hangs upside down.
            Assert.Equal(-1f, turret.transform.up.y, 3);
            // The patrol look keeps the gun's 90 degree turn and only pitches it, giving a z angle
            // between 1 and 90.
            Assert.Equal(90f, turret.Gun.localEulerAngles.y, 1);
            Assert.InRange(turret.Gun.localEulerAngles.z, 1f, 90f);
        }

        [Fact]
        public void TheWaterVolumeSwitchesSwimmingAndTheUnderwaterModeAtTheEyeAndItsFishSwimWhileThePlayerIsNear()
        {
            var errors = new List<string>();
            // A shallow pool 1.5 units deep, below the eye, and the sea two units deep over it.
            var gameManager = Boot(errors, null, ("WaterVolume", new Vector3(0f, 0.5f, -60f)), ("WaterVolume", new Vector3(0f, 1f, 30f)), ("FishSpawn", new Vector3(0f, -3f, 30f)));
            var player = gameManager.LevelManager.Player;
            // The sea is picked as the volume with positive z.
            var water = Object.FindObjectsOfType<WaterVolumeController>().Single(volume => volume.transform.position.z > 0f);
            var fish = Object.FindObjectsOfType<FishController>();
            Assert.Equal(3, fish.Length);
            // The three fish start parked at the origin while the player is far from their spawn.
            Assert.All(fish, f => Assert.Equal(Vector3.zero, f.transform.position));

            // Standing in the sea puts the eye below its surface, switching on both swimming and
            // the underwater state.
            player.transform.position = new Vector3(0f, 0f, 30f);
            TestGame.Run(1f);

            Assert.True(player.PlayerMovementController.InWaterMode);
            Assert.True(player.PlayerStatsController.IsUnderWater);
            Assert.True(player.GetComponentInChildren<PlayerHeadObject>().UnderWaterEffect.activeSelf);
            // Seen from below, the high-quality water mesh is flipped 180 degrees about z.
            Assert.Equal(180f, water.WaterMeshHiQuality.transform.localEulerAngles.z, 1);
            // While the player is near, each fish is within 10 units of the spawn but not on it,
            // so it has moved.
            Assert.All(fish, f => Assert.InRange((f.transform.position - new Vector3(0f, -3f, 30f)).magnitude, 0.01f, 10f));
            player.transform.position = Vector3.zero;
            TestGame.Run(1f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.False(player.PlayerMovementController.InWaterMode);
            Assert.False(player.PlayerStatsController.IsUnderWater);
            Assert.Equal(0f, water.WaterMeshHiQuality.transform.localEulerAngles.z, 1);
            // Leaving the water undoes the flip and the modes and parks the fish at the origin
            // again.
            Assert.All(fish, f => Assert.Equal(Vector3.zero, f.transform.position));
            // Quality 0 switches the visible surface to the old mesh.
            water.SetWaterQuality(0);
            Assert.True(water.WaterMeshOld.gameObject.activeSelf);
            Assert.False(water.WaterMeshHiQuality.gameObject.activeSelf);
            player.transform.position = new Vector3(0f, 0f, -60f);
            TestGame.Run(1f);
            // The pool is shallow enough that the eye stays above it, so the player swims without
            // the underwater state.
            Assert.True(player.PlayerMovementController.InWaterMode);
            Assert.False(player.PlayerStatsController.IsUnderWater);
        }

        [Fact]
        public void FishSpawnedInANookOfRocksSwimOutOfIt()
        {
            var errors = new List<string>();
            var gameManager = Boot(errors, null, ("FishSpawn", new Vector3(0f, -3f, 30f)));
            // Rocks 0.1 units from the spawn on the east, north and south; the nook opens to the west.
            foreach (var (center, size) in new[] {(new Vector3(0.2f, -3f, 30f), new Vector3(0.2f, 20f, 20f)),
                (new Vector3(4.9f, -3f, 30.2f), new Vector3(10f, 20f, 0.2f)), (new Vector3(4.9f, -3f, 29.8f), new Vector3(10f, 20f, 0.2f))})
            {
                // Plain box colliders stand in the way on three sides of the spawn, leaving only
                // the west open.
                var rock = new GameObject("Rock").AddComponent<BoxCollider>();
                rock.transform.position = center;
                rock.size = size;
            }

            // The player stands 5 units from the spawn so the fish are active.
            gameManager.LevelManager.Player.transform.position = new Vector3(0f, 0f, 25f);
            TestGame.Run(5f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // After 5 s every fish is more than 0.5 units west of the spawn, so the fish steered
            // out through the only opening.
            Assert.All(Object.FindObjectsOfType<FishController>(), f => Assert.True(f.transform.position.x < -0.5f, f.transform.position.ToString()));
        }

        [Fact]
        public void AGardenBedGrowsItsPlantAcrossASaveToHarvestAndAHutPlanTurnsFromTemplateToConstruction()
        {
            var errors = new List<string>();
            var dataPath = TestGame.NewDataPath();
            var gameManager = Boot(errors, dataPath);
            PlaceAt(gameManager, "potato_bed", new Vector3(0f, 0f, 2f));
            var bed = Object.FindObjectOfType<GardenBed>();
            Assert.Equal("(0.0, 0.0, 2.0)", bed.transform.position.ToString());
            // A game hour of 50 s grows the plant from 0.2 to 1.
            TestGame.Run(25f);
            Assert.Equal(0.6f, bed.Plant.localScale.x, 1);
            Save(gameManager);

            gameManager = Boot(errors, dataPath);
            bed = Object.FindObjectOfType<GardenBed>();
            // The reloaded bed keeps about half an hour of growth.
            Assert.InRange(bed.GrownHours, 0.5f, 0.6f);
            // Another 25 s completes the hour and the full size.
            TestGame.Run(25f);
            Assert.Equal(Vector3.one, bed.Plant.localScale);
            LookAt(bed.transform.position);
            // A use on the grown bed harvests 4 potatoes and resets the plant to its starting size
            // of 0.2.
            gameManager.LevelManager.Player.WorldInteractionController.UseButtonClicked();
            Assert.Equal(4, gameManager.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName("potato"));
            Assert.Equal(0.2f, bed.Plant.localScale.x, 2);

            Select(gameManager, "plan_hut");
            LookAt(new Vector3(2f, 0f, 3f));
            // Holding the plan shows the hut at the aim point in its template model before
            // anything is placed.
            TestGame.Run(0.2f);
            var hut = Object.FindObjectOfType<BaseBuilding>();
            Assert.Equal("(2.0, 0.0, 3.0)", hut.transform.position.ToString());
            Assert.True(hut.TemplateModel.activeSelf);
            Attack(gameManager);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.True(hut.ConstructionModel.activeSelf);
            Assert.False(hut.TemplateModel.activeSelf);
            // Attack turns the hut into its construction model and uses up the plan from the quick
            // slots.
            Assert.DoesNotContain(Items(gameManager), item => item.StartsWith("plan_hut"));
        }

        [Fact]
        public void TheAirplaneDropsABoxOnANewGameAndAgainOnEveryOtherDayPlayed()
        {
            var errors = new List<string>();
            var dataPath = TestGame.NewDataPath();
            // The airplane prefab on a new game drops a box; 12 s lets it fall and land.
            var gameManager = Boot(errors, dataPath, ("PassingAirplane", Vector3.zero));
            TestGame.Run(12f);
            var box = Object.FindObjectOfType<AirdropBoxController>();
            Assert.Equal(0f, box.transform.position.y, 1);
            Assert.False(box.ParachuteObj.activeSelf);
            // The landed box is on the ground at y 0 with its parachute hidden, and at least one
            // slot of its inventory holds an item.
            Assert.NotEmpty(box.GetComponent<InventoryBox>().GetInventoryList()[0].Slots.Where(slot => slot.PlacedItem != null));
            var player = gameManager.LevelManager.Player;
            // 2 × 1200 s of play counts as two days, so the reload reaches the every-other-day
            // drop.
            player.PlayerStatsController.TotalSecondsPlayed = 2 * 1200;
            Save(gameManager);

            gameManager = Boot(errors, dataPath, ("PassingAirplane", Vector3.zero));

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // After the reload the drop day is recorded as 2 and the airplane is flying again.
            Assert.Equal(2, gameManager.LevelManager.Player.PlayerStatsController.LastAirDropDay);
            Assert.True(gameManager.LevelManager.AirplaneManager.Airplane.activeSelf);
        }

        [Fact]
        public void TheActiveClustersPlacersRespawnWhatIsTakenAndTheTreeSpawnerMovesToTheNearestTerrainTree()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors, null, () =>
            {
                Object.DontDestroyOnLoad(Object.Instantiate(Resources.Load<GameObject>("Prefabs/World/ResourceSpawnZones"), new Vector3(10f, 0f, 10f), Quaternion.identity));
                // The tree stands 10 units from the zones; the tree spawner is expected to move
                // onto it.
                TestGame.PlantTree(new Vector3(20f, 0f, 10f), 2f);
            });
            var zones = Object.FindObjectOfType<ResourceSpawnZonesAgregator>();
            // The zones' producer has the type 石头, and its spawned world item holds 3 stone.
            Assert.Equal(ResourceProducerType.石头, zones.GetComponentInChildren<ResourceProducer>().ProducerType);
            var stones = zones.GetComponentInChildren<WorldItem>();
            Assert.Equal(("stone", 3), (stones.ItemHolder.Item.Names[0], stones.ItemHolder.Amount));
            var player = gameManager.LevelManager.Player;
            player.transform.position = new Vector3(10f, 0f, 12f);
            TestGame.Run(0.2f);
            // From 2 units away the pickup button takes the stones, and their world item
            // disappears.
            player.WorldInteractionController.GetItemFromGroundButtonClicked();
            TestGame.Run(0.2f);
            Assert.Null(zones.GetComponentInChildren<WorldItem>());
            // Within 5 s the placer spawns a new world item in place of the one taken.
            TestGame.Run(5f);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(3, player.InventoryController.PlayerInventory.GetAmountResourceByName("stone"));
            Assert.NotNull(zones.GetComponentInChildren<WorldItem>());
            var tree = Object.FindObjectsOfType<ResourceProducer>().Single(producer => producer.ProducerType == ResourceProducerType.树);
            // The spawner stands at the planted tree's position at y 2 and has products of its
            // own.
            Assert.Equal("(20.0, 2.0, 10.0)", tree.transform.position.ToString());
            Assert.NotEmpty(tree.Products);
        }

        [Fact]
        public void ARockSpawnedAgainAndAgainHoldsFromTheTemplatesLeastToItsMostStone()
        {
            var errors = new List<string>();
            var gameManager = Boot(errors, null, ("ResourceSpawnZones", new Vector3(10f, 0f, 10f)));
            var rock = Object.FindObjectOfType<ResourceSpawnZonesAgregator>().GetComponentInChildren<ResourceProducer>();
            var stone = FactoryManager.ResourceProducerTemplatesPool.GetTemplate(ResourceProducerType.石头).Resources["stone"];

            // Init is run 300 times on the same rock, and each run sets a single product amount.
            var amounts = Enumerable.Range(0, 300).Select(_ =>
            {
                rock.Init(gameManager);
                return rock.Products.Single().Value;
            }).ToList();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // Both ends of the template's range appear among the 300 draws, so the lowest and
            // highest amounts are each reachable.
            Assert.Equal((stone.Min, stone.Max), (amounts.Min(), amounts.Max()));
        }

        [Fact]
        public void AnEnvironmentModelReadsBackFromTheSceneSaveItIsWrittenTo()
        {
            var looted = new LootPointSaveModel {WorldId = "crate-1", Looted = true, LastOpentTime = new System.DateTime(2020, 1, 2, 3, 4, 5)};
            // A loot point is serialized inside a scene save as JSON text.
            var json = new SceneSaveModel {EnviromentObjects = new List<BaseSceneSaveModel> {looted}}.GetSerializedJson();

            // The text is parsed back into a scene save named "FarmIsland", and its one
            // environment object is cast back to a loot point.
            var loaded = (LootPointSaveModel)new SceneSaveModel(new JSONObject(json.ToString()), "FarmIsland").EnviromentObjects.Single();

            // Id, looted flag and open time all come back equal.
            Assert.Equal((looted.WorldId, true, looted.LastOpentTime), (loaded.WorldId, loaded.Looted, loaded.LastOpentTime));
        }

        /// <summary>
        /// Lists the occupied quick slots as "name xAmount", for example "campfire x1", so tests
        /// can check what is left in hand.
        /// </summary>
        private static string[] Items(GameManager gameManager)
        {
            return gameManager.LevelManager.Player.InventoryController.PlayerInventory.QuickSlots.Slots
                .Where(slot => slot.PlacedItem != null)
                .Select(slot => slot.PlacedItem.Item.Names[0] + " x" + slot.PlacedItem.Amount).ToArray();
        }
    }
}
