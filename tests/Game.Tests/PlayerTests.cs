/*
 * Drives the player through the HUD and the game loop: stats running down, drowning, death and
 * respawn, sleep, movement, falls, picking up and carrying, melee, shooting, fishing, and the
 * HUD's widgets and buttons. Each test boots a game through Start, optionally with extra scene
 * objects built by a callback, then taps UI buttons with Tap and advances the game with
 * TestGame.Run, whose argument the expected numbers treat as seconds. Helpers place a bed in view
 * or put a quick-slot item in hand as a player would. Errors logged during boot and test collect
 * in _errors, and most tests end by checking it is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.Characters.Behaviours;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World.Underwater;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.UiBaseControllers;
using DG.Tweening;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test starts with an
        /// empty list.
        /// </summary>
        private readonly List<string> _errors = new List<string>();

        /// <summary>
        /// Boots with no data path and an optional callback that adds objects while the scene is
        /// built; returns the player of the loaded level.
        /// </summary>
        private PlayerViewController Start(System.Action buildScene = null)
        {
            return BootTests.Boot(_errors, null, buildScene).LevelManager.Player;
        }

        private void AssertNoErrors()
        {
            Assert.True(_errors.Count == 0, string.Join("\n----\n", _errors));
        }

        private static void Tap(GameObject go)
        {
            UIEventListener.Get(go).onClick(go);
        }

        private static bool Shown(string name)
        {
            // Matches by name prefix, so a view's object name only has to start with the given
            // text; SingleOrDefault throws if two views match, and no match counts as not shown.
            var view = Object.FindObjectsOfType<UiBaseView>().SingleOrDefault(v => v.name.StartsWith(name));
            return view != null && view.IsShown;
        }

        /// <summary>
        /// The bed a player places, before the player, who looks at it.
        /// </summary>
        private static BedInteractive PlaceBed(PlayerViewController player)
        {
            // Built 2 units along +z from the player, with collider, rigidbody and renderer added
            // before BedInteractive; Init then links it to the player's game manager.
            var bed = new GameObject("Bed");
            bed.AddComponent<BoxCollider>();
            bed.AddComponent<Rigidbody>();
            bed.AddComponent<MeshRenderer>();
            bed.transform.position = player.transform.position + new Vector3(0f, 0f, 2f);
            var bedInteractive = bed.AddComponent<BedInteractive>();
            bedInteractive.Init(player.GameManager);
            // Other tests aim the same way, by turning the main camera rather than the player's
            // body.
            Camera.main.transform.LookAt(bed.transform.position);
            return bedInteractive;
        }

        /// <summary>
        /// Takes the item of a quick slot in hand, as a tap on its slot does.
        /// </summary>
        private static BaseItemController TakeInHand(PlayerViewController player, string itemName)
        {
            var quickSlots = player.PlayerUiController.GameScreenView.QuickSlotsPanel;
            var inventory = player.InventoryController.PlayerInventory.QuickSlots;
            // Adds one of the item to the quick slots; FindIndex then takes the first slot holding
            // an item of that name, which may be an earlier stack of it.
            inventory.Add(FactoryManager.ItemHolderFactory.GetItem(itemName, 1, 1f));
            var slot = inventory.Slots.FindIndex(s => s.PlacedItem != null && s.PlacedItem.Item.Names[0] == itemName);
            // Taps the slot view with the same index, so the panel's views must be in the same
            // order as the inventory's slots.
            Tap(quickSlots.InventorySlotViewControllers[slot].gameObject);
            // Returns whatever controller is in hand after the tap, for the caller to check its
            // type.
            return player.PlayerEquipmentController.GetCurrentItemController();
        }

        [Fact]
        public void HungerAndThirstRunDownAndAtZeroDrainHealth()
        {
            var stats = Start().PlayerStatsController;
            var hunger = stats.Hunger.CurrentValue;
            var thirst = stats.Thirst.CurrentValue;

            TestGame.Run(10);

            // Over 10 seconds hunger falls 0.3 and thirst 0.4, that is 0.03 and 0.04 a second,
            // checked to one decimal; health is untouched while both stay above zero.
            Assert.Equal(hunger - 0.3f, stats.Hunger.CurrentValue, 1);
            Assert.Equal(thirst - 0.4f, stats.Thirst.CurrentValue, 1);
            Assert.Equal(100f, stats.Health.CurrentValue);

            stats.Hunger.CurrentValue = 0f;
            // At 10% of 100 health a minute, 12 seconds take 100 × 0.1 × 12 / 60 = 2, leaving 98.
            TestGame.Run(12);
            // Hunger takes 10% of the health a minute, thirst 5% more.
            Assert.Equal(98f, stats.Health.CurrentValue, 1);
            stats.Thirst.CurrentValue = 0f;
            TestGame.Run(12);
            // With both at zero the rate is 15% a minute, so the next 12 seconds take 3 more: 98 −
            // 3 = 95.
            Assert.Equal(95f, stats.Health.CurrentValue, 1);
            AssertNoErrors();
        }

        [Fact]
        public void UnderWaterTheOxygenRunsOutAndThenThePlayerDrowns()
        {
            var player = Start();
            var stats = player.PlayerStatsController;
            var head = player.GetComponentInChildren<PlayerHeadObject>();

            // Puts the head under water directly, with no water volume in the scene.
            head.UnderWater(true);
            TestGame.Run(24);
            // After 24 seconds about 4 oxygen is left, checked to whole units, and health is still
            // full, so no harm is done while oxygen remains; the oxygen bar is shown meanwhile.
            Assert.Equal(4f, stats.O2Level.CurrentValue, 0);
            Assert.Equal(100f, stats.Health.CurrentValue);
            Assert.True(player.PlayerUiController.GameScreenView.LifeStatsView.OxygenLevelView.RootObj.activeSelf);

            // The next 16 seconds must use up the last oxygen and all 100 health, so the player is
            // dead by 40 seconds under water.
            TestGame.Run(16);
            Assert.True(stats.IsDead);
        }

        [Fact]
        public void DeathShowsTheAfterDeathDialogWhoseRespawnBringsThePlayerBack()
        {
            var player = Start();
            var stats = player.PlayerStatsController;
            var screen = player.PlayerUiController.GameScreenView;
            // Moved off the respawn marker so the respawn shows that it brings the player back to
            // it.
            player.transform.position = new Vector3(30f, 0f, 30f);

            // 40 damage from 100 leaves 60; 0.2 seconds later the damage fade has begun, its alpha
            // above zero.
            player.MakeDamage(40f);
            TestGame.Run(0.2f);
            Assert.Equal(60f, stats.Health.CurrentValue);
            Assert.True(screen.ScreenEffects.WidgetToFade.alpha > 0f);
            Assert.False(stats.IsDead);

            // 70 more exceeds the 60 left, so death and the HUD_Death mode follow at once, before
            // any time is run; the after-death dialog appears within 2 seconds.
            player.MakeDamage(70f);
            Assert.True(stats.IsDead);
            Assert.Equal("HUD_Death", screen.CurrentScreenMode);
            TestGame.Run(2);
            Assert.True(Shown("AfterDeathDialog"));

            // Respawn restores full health, the marker position, the simple HUD and unlocked
            // movement.
            Tap(Object.FindObjectOfType<AfterDeathDialogView>().RespawnButton);
            TestGame.Run(2);

            Assert.False(stats.IsDead);
            Assert.Equal(100f, stats.Health.CurrentValue, 0);
            Assert.Equal(GameObject.Find("RespawnPosition").transform.position, player.transform.position);
            Assert.Equal("HUD_Simple", screen.CurrentScreenMode);
            Assert.False(player.PlayerMovementController.Locked);
            AssertNoErrors();
        }

        [Fact]
        public void TheBedsDialogPutsThePlayerToSleepAndTheFellAsleepDialogWakesHim()
        {
            var player = Start();
            var stats = player.PlayerStatsController;
            var screen = player.PlayerUiController.GameScreenView;
            PlaceBed(player);

            // A 0.3 second use press with the bed in view opens the sleep dialog; the longer press
            // in the pickup test carries the bed instead.
            TestGame.PressUse(player, 0.3f);
            Assert.True(Shown("SleepInBedDialog"));
            Tap(Object.FindObjectOfType<SleepInBedDialogView>().SleepButton);
            TestGame.Run(0.2f);

            Assert.True(stats.IsSleeping);
            Assert.Equal("HUD_Sleep", screen.CurrentScreenMode);
            Assert.True(player.PlayerMovementController.Locked);
            Assert.True(Shown("FellAsleepDialog"));
            // Asleep, hunger stays where it was for 2 seconds, though awake it falls 0.03 a
            // second.
            var hunger = stats.Hunger.CurrentValue;
            TestGame.Run(2);
            Assert.Equal(hunger, stats.Hunger.CurrentValue);

            Tap(Object.FindObjectOfType<FellAsleepDialogView>().WakeUpButton);
            TestGame.Run(0.2f);

            Assert.False(stats.IsSleeping);
            Assert.False(Shown("FellAsleepDialog"));
            Assert.Equal("HUD_Simple", screen.CurrentScreenMode);
            Assert.False(player.PlayerMovementController.Locked);
            AssertNoErrors();
        }

        [Fact]
        public void TheJoystickWalksTheRunButtonRunsTheLookAreaTurnsAndTheJumpButtonJumps()
        {
            var player = Start();
            var screen = player.PlayerUiController.GameScreenView;
            var moveArea = screen.Joystick.MoveArea;

            // A press, then a drag of 100 upward on the move area, holds the joystick forward
            // until it is released.
            UIEventListener.Get(moveArea).onPress(moveArea, true);
            UIEventListener.Get(moveArea).onDrag(moveArea, new Vector2(0f, 100f));
            TestGame.Run(1);
            // Walking covers 4 units along z in one second; with run on, the next second adds 8,
            // reaching 12.
            Assert.Equal(4f, player.transform.position.z, 0);
            Assert.True(screen.Joystick.gameObject.activeSelf);

            Tap(screen.ActionButtons.RunButton);
            TestGame.Run(1);
            Assert.Equal(12f, player.transform.position.z, 0);

            // Releasing the move area and tapping run again stops the player; the joystick object
            // is hidden once released.
            UIEventListener.Get(moveArea).onPress(moveArea, false);
            Tap(screen.ActionButtons.RunButton);
            TestGame.Run(1);
            Assert.Equal(12f, player.transform.position.z, 0);
            Assert.False(screen.Joystick.gameObject.activeSelf);
            // Only the way walked counts, not the seconds stood still.
            Assert.Equal(12f, player.PlayerStatsController.Ratings.PlayerWalked, 0);

            var lookArea = screen.Joystick.LookArea;
            // A look drag of (128, 256) must turn the yaw into the 5 to 30 degree range and the
            // pitch into 10 to 50, and the body's y angle must equal the yaw.
            UIEventListener.Get(lookArea).onDrag(lookArea, new Vector2(128f, 256f));
            TestGame.Run(1);
            var movement = player.PlayerMovementController;
            Assert.InRange(movement.RotationX, 5f, 30f);
            Assert.Equal(movement.RotationX, player.transform.eulerAngles.y, 1);
            // The camera looks up by the pitch angle, not by a quaternion component.
            Assert.InRange(movement.RotationY, 10f, 50f);
            // Looking up is a negative x rotation of the pivot, which localEulerAngles reports as
            // 360 minus the pitch, such as 340 for a pitch of 20.
            Assert.Equal(360f - movement.RotationY, movement.CameraPivot.localEulerAngles.x, 1);

            // 0.3 seconds after the jump the player is above 0.5; 2 seconds later he is back at 0
            // with no fall damage.
            Tap(screen.ActionButtons.JumpButton);
            TestGame.Run(0.3f);
            Assert.True(player.transform.position.y > 0.5f);
            TestGame.Run(2);
            Assert.Equal(0f, player.transform.position.y);
            Assert.Equal(100f, player.PlayerStatsController.Health.CurrentValue);

            // Swimming at the surface goes where the camera looks, flat, at half the speed.
            player.GetComponentInChildren<PlayerHeadObject>().InWaterMode(true);
            var from = player.transform.position;
            UIEventListener.Get(moveArea).onPress(moveArea, true);
            UIEventListener.Get(moveArea).onDrag(moveArea, new Vector2(0f, 100f));
            // At the surface, one second of forward drag covers 2 units, half the walking 4, with
            // the height unchanged.
            TestGame.Run(1);
            Assert.Equal(from.y, player.transform.position.y);
            Assert.Equal(2f, (player.transform.position - from).magnitude, 0);
            AssertNoErrors();
        }

        [Fact]
        public void OnlyAFallOfMoreThanASecondOfFreeFallHurts()
        {
            var player = Start();
            var health = player.PlayerStatsController.Health;

            // Dropped from a height of 12 with 3 seconds to land, the player must lose no health.
            player.transform.position = new Vector3(0f, 12f, 0f);
            TestGame.Run(3);
            Assert.Equal(100f, health.CurrentValue);

            // From 40, 2 seconds at 30 take 60, leaving 40; the range allows 5 either way.
            player.transform.position = new Vector3(0f, 40f, 0f);
            TestGame.Run(4);
            // About two seconds of fall, 30 for each second of free fall.
            Assert.InRange(health.CurrentValue, 35f, 45f);
        }

        [Fact]
        public void TheUseButtonPicksUpWhatIsInViewAndALongPressCarriesAMoveable()
        {
            var player = Start();
            var level = player.GameManager.LevelManager;
            var screen = player.PlayerUiController.GameScreenView;
            var bag = player.InventoryController.PlayerInventory;
            // The wood lies 2 units ahead and the camera is turned onto it; after 1.2 seconds the
            // centre label shows "itm-wood".
            level.WorldObjectsCreator.CreateWorldItem(FactoryManager.ItemHolderFactory.GetItem("wood", 3), new Vector3(0f, 0f, 2f), Vector3.zero);
            Camera.main.transform.LookAt(new Vector3(0f, 0f, 2f));

            TestGame.Run(1.2f);
            Assert.Equal("itm-wood", screen.ScreenCenterView.CentralInfoLabel.text);
            // A 0.3 second use press takes all 3 wood into the inventory and removes the world
            // item.
            TestGame.PressUse(player, 0.3f);
            Assert.Equal(3, bag.GetAmountResourceByName("wood"));
            Assert.Empty(Object.FindObjectsOfType<WorldItem>());

            // This stone lies 3 units to the side, out of view; it raises the ground pickup button
            // instead, which takes both stones and then hides.
            level.WorldObjectsCreator.CreateWorldItem(FactoryManager.ItemHolderFactory.GetItem("stone", 2), new Vector3(3f, 0f, 0f), Vector3.zero);
            TestGame.Run(0.2f);
            Assert.True(screen.ActionButtons.GetItemFromGroundButton.gameObject.activeSelf);
            Tap(screen.ActionButtons.GetItemFromGroundButton.gameObject);
            TestGame.Run(0.2f);
            Assert.Equal(2, bag.GetAmountResourceByName("stone"));
            Assert.False(screen.ActionButtons.GetItemFromGroundButton.gameObject.activeSelf);

            var bed = PlaceBed(player);
            // A 1.2 second press on the bed carries it: it is parented to the carry point, a
            // GrabItemController is in hand and the sleep dialog stays closed.
            TestGame.PressUse(player, 1.2f);
            Assert.Equal(player.WorldInteractionController.CarryObjectPoint.transform, bed.transform.parent);
            Assert.IsType<GrabItemController>(player.PlayerEquipmentController.GetCurrentItemController());
            Assert.False(Shown("SleepInBedDialog"));

            // A short press while carrying puts the bed down, unparented, and the hands are empty
            // again.
            TestGame.PressUse(player, 0.3f);
            Assert.Null(bed.transform.parent);
            Assert.IsType<EmptyItemController>(player.PlayerEquipmentController.GetCurrentItemController());
            AssertNoErrors();
        }

        [Fact]
        public void KnifeHitsKillARabbitThatAutoAimFollowsAndMineATree()
        {
            // The tree is planted by the scene callback, at the spot the player faces at the
            // start.
            var player = Start(() => TestGame.PlantTree(new Vector3(0f, 0f, 2f)));
            var gameManager = player.GameManager;
            var screen = player.PlayerUiController.GameScreenView;
            // The spawn zone is far from the player's start, with one animal of type AnimalType.兔子
            // and a track distance of 50; the rabbit is taken from its children after Init.
            var zone = new GameObject("Zone").AddComponent<AnimalsSpawnZone>();
            zone.transform.position = new Vector3(500f, 0f, 500f);
            zone.AnimalType = AnimalType.兔子;
            zone.AnimalsCount = 1;
            zone.TrackPlayerDistance = 50;
            zone.Init(gameManager);
            var rabbit = zone.GetComponentInChildren<BasicLifeForm>();
            TakeInHand(player, "knife");
            // Auto-aim is switched on by its mode button before any attack.
            Tap(screen.ModeButtons.AutoAimButton);
            Assert.True(player.WorldInteractionController.AutoAimMode);

            // At most 4 hits, stopping early once the rabbit is in its dead state; each pass
            // repositions the player, since the rabbit moves, and gives 0.7 seconds for the swing.
            for (var hits = 0; hits < 4 && !(rabbit.Behaviour.CurrentState is BasicLifeFormBehavior.BaseDeadState); hits++)
            {
                // Beside the rabbit, looking past it: auto-aim turns the camera to it.
                player.transform.position = rabbit.transform.position - new Vector3(1.5f, 0f, 0f);
                Tap(screen.ActionButtons.AttackButton);
                TestGame.Run(0.7f);
            }
            // A last 0.2 seconds lets the death settle; the player then has no near animal.
            TestGame.Run(0.2f);
            Assert.IsType<BasicLifeFormBehavior.BaseDeadState>(rabbit.Behaviour.CurrentState);
            Assert.Null(player.WorldInteractionController.NearAnimal);

            // Back by the terrain's tree, the tree spawner moves onto it at its next refresh.
            player.transform.position = Vector3.zero;
            TestGame.Run(1.2f);
            // Single throws unless exactly one producer of type ResourceProducerType.树 exists; its
            // first product's value is read before the hit.
            var producer = Object.FindObjectsOfType<ResourceProducer>().Single(p => p.ProducerType == ResourceProducerType.树);
            var wood = producer.Products[0].Value;
            Camera.main.transform.LookAt(producer.transform.position);
            Tap(screen.ActionButtons.AttackButton);
            TestGame.Run(0.7f);

            // The knife's wood factor is 0.5 of the tree's product size.
            var mined = (int)System.Math.Round(producer.ProductSize * 0.5f);
            Assert.Equal(mined, player.InventoryController.PlayerInventory.GetAmountResourceByName("wood"));
            Assert.Equal(wood - mined, producer.Products[0].Value);
            Assert.Equal("+" + mined, screen.ResourceIncomeWidget.ResChangedAmount.text);
            // Strength has risen to 0.05 by the end, checked to three decimals.
            Assert.Equal(0.05f, player.PlayerStatsController.Skills.Strength.CurrentValue, 3);
            AssertNoErrors();
        }

        [Fact]
        public void ARifleReloadsFromTheBagOnlyWhatItHasAndShootsItsRounds()
        {
            var player = Start();
            var screen = player.PlayerUiController.GameScreenView;
            var rifle = TakeInHand(player, "rifle");
            // The held item is the rifle's selected item, cast to FireWeaponItemHolder, whose
            // AmmoAmount is the loaded rounds.
            var held = (FireWeaponItemHolder)rifle.SelectedItem;
            Assert.IsType<RifleItemController>(rifle);
            Assert.Equal("HUD_Weapon", screen.CurrentScreenMode);

            // A reload with no ammo in the bag loads nothing, even after the 3.2 seconds allowed.
            Tap(screen.WeaponView.ReloadButton);
            TestGame.Run(3.2f);
            Assert.Equal(0, held.AmmoAmount);

            // With 7 rounds in the bag the reload takes 5 and leaves 2, and the label reads loaded
            // and bag rounds as "5 / 2".
            player.InventoryController.PlayerInventory.AddItem(FactoryManager.ItemHolderFactory.GetItem("ammo_rifle", 7));
            Tap(screen.WeaponView.ReloadButton);
            TestGame.Run(3.2f);
            Assert.Equal(5, held.AmmoAmount);
            Assert.Equal(2, player.InventoryController.PlayerInventory.GetAmountResourceByName("ammo_rifle"));
            Assert.Equal("5 / 2", screen.WeaponView.AmmoWidget.AmmoLabel.text);

            // A bed with a collider, 50 units ahead, serves as the target, since it has hit points
            // to read.
            var target = new GameObject("Target");
            target.AddComponent<BoxCollider>();
            target.transform.position = new Vector3(0f, 0f, 50f);
            var bed = target.AddComponent<BedInteractive>();
            bed.Init(player.GameManager);
            Camera.main.transform.LookAt(target.transform.position);
            // The shot counts at once, with no time run: one round is spent and the target's 250
            // hit points drop by 60 to 190.
            Tap(screen.ActionButtons.AttackButton);
            Assert.Equal(4, held.AmmoAmount);
            Assert.Equal(250f - 60f, bed.GetHp());
            AssertNoErrors();
        }

        [Fact]
        public void TheHudShowsTheStatsMoneyAndTimeAndItsButtonsOpenTheShopInventoryAndCraft()
        {
            var player = Start();
            var screen = player.PlayerUiController.GameScreenView;
            var stats = player.PlayerStatsController;
            // Hunger at 10 shows the label 10 and a red icon; with the player above water the
            // oxygen bar is hidden.
            stats.Hunger.CurrentValue = 10f;
            TestGame.Run(0.2f);

            Assert.Equal("100", screen.LifeStatsView.HealthView.CurrentLevelLabel.text);
            Assert.Equal("10", screen.LifeStatsView.HungerView.CurrentLevelLabel.text);
            Assert.Equal((Color)new Color32(226, 50, 33, 255), screen.LifeStatsView.HungerView.Icon.color);
            Assert.False(screen.LifeStatsView.OxygenLevelView.RootObj.activeSelf);
            Assert.Equal(player.GameManager.GameMoney.GetMoneyAmount().ToString(), screen.MoneyView.MoneyAmountLabel.text);
            var time = player.GameManager.LevelManager.WorldController.GameTimeController;
            // The clock shows the hours unpadded and the minutes as two digits, such as "7 : 05".
            Assert.Equal(time.Hours + " : " + time.Minutes.ToString("00"), screen.GameTimeWidget.TimeLabel.text);

            Tap(screen.MoneyView.OpenShopButton);
            Assert.True(Shown("IngameShopDialog"));

            // The compass opens the map dialog; the inventory button opens the player panel in
            // HUD_Inventory mode, which is closed before the craft button opens the craft panel.
            Tap(screen.CompassView.gameObject);
            Assert.True(Shown("MapDialog"));
            Tap(screen.ModeButtons.InventoryButton);
            Assert.True(screen.PlayerPanel.IsShown);
            Assert.Equal("HUD_Inventory", screen.CurrentScreenMode);
            Tap(screen.PlayerPanel.CloseButton);
            Tap(screen.ModeButtons.CraftButton);
            Assert.True(screen.CraftPanel.IsShown);
            AssertNoErrors();
        }

        [Fact]
        public void TheRodDrawnBackOverTheShoreWhileAFishBitesCatchesNothing()
        {
            var player = Start(() =>
            {
                // DontDestroyOnLoad keeps the water and the fish spawn through any scene load; the
                // water is centred at z = 100 and the spawn at z = 81.
                Object.DontDestroyOnLoad(Object.Instantiate(Resources.Load<GameObject>("Prefabs/World/WaterVolume"), new Vector3(0f, 0f, 100f), Quaternion.identity));
                Object.DontDestroyOnLoad(Object.Instantiate(Resources.Load<GameObject>("Prefabs/World/FishSpawn"), new Vector3(0f, 0.5f, 81f), Quaternion.identity));
            });
            var fishSpawn = player.GameManager.LevelManager.FishSpawnController;
            TakeInHand(player, "fishing_rod");
            // At z = 78 the rod reaches a fish, so NearFish is set.
            player.transform.position = new Vector3(0f, 0f, 78f);
            TestGame.Run(0.3f);
            Assert.NotNull(fishSpawn.NearFish);

            // The rod's tip is over the shore now, a step from the water and the fish.
            player.transform.position = new Vector3(0f, 0f, 76.8f);
            TestGame.Run(0.1f);
            Assert.NotNull(fishSpawn.NearFish);
            // Ten taps 0.1 seconds apart, then 1.2 seconds more; drawn back over land the rod must
            // catch nothing, so all 3 fish stay and none reaches the bag.
            for (var taps = 0; taps < 10; taps++)
            {
                Tap(player.PlayerUiController.GameScreenView.ActionButtons.AttackButton);
                TestGame.Run(0.1f);
            }
            TestGame.Run(1.2f);

            Assert.Equal(3, fishSpawn.FishSpawnCount);
            Assert.Equal(0, player.InventoryController.PlayerInventory.GetAmountResourceByName("raw_sea_bream"));
            AssertNoErrors();
        }

        [Fact]
        public void ALowStatThatDropsToZeroPulsesOnceAndQuickPickupsLeaveTheNoticeAtItsSize()
        {
            var player = Start();
            var screen = player.PlayerUiController.GameScreenView;
            var level = player.GameManager.LevelManager;
            // Hunger goes to 10, then to 0; DOKill on the icon returns how many tweens it stops,
            // which must be exactly 1, so the drop to zero started no second pulse.
            player.PlayerStatsController.Hunger.CurrentValue = 10f;
            TestGame.Run(0.3f);
            player.PlayerStatsController.Hunger.CurrentValue = 0f;
            Assert.Equal(1, screen.LifeStatsView.HungerView.Icon.transform.DOKill());

            // Two stones, 3 units either side and both out of view, so each is taken with the
            // ground pickup button.
            foreach (var x in new[] {3f, -3f})
            {
                level.WorldObjectsCreator.CreateWorldItem(FactoryManager.ItemHolderFactory.GetItem("stone", 1), new Vector3(x, 0f, 0f), Vector3.zero);
            }
            TestGame.Run(0.2f);
            Tap(screen.ActionButtons.GetItemFromGroundButton.gameObject);
            TestGame.Run(0.2f);
            // The second pickup comes 0.2 seconds after the first, while the income notice may
            // still be animating; after 1 second its scale must be exactly one again.
            Tap(screen.ActionButtons.GetItemFromGroundButton.gameObject);
            TestGame.Run(1f);

            Assert.Equal(2, player.InventoryController.PlayerInventory.GetAmountResourceByName("stone"));
            Assert.Equal(Vector3.one, screen.ResourceIncomeWidget.Root.transform.localScale);
            AssertNoErrors();
        }

        [Fact]
        public void TheRodHeldOverTheWaterHooksANearFishIntoTheBag()
        {
            // The sea from z = 80 on, its fish by the shore, far from where the player starts.
            var player = Start(() =>
            {
                Object.DontDestroyOnLoad(Object.Instantiate(Resources.Load<GameObject>("Prefabs/World/WaterVolume"), new Vector3(0f, 0f, 100f), Quaternion.identity));
                Object.DontDestroyOnLoad(Object.Instantiate(Resources.Load<GameObject>("Prefabs/World/FishSpawn"), new Vector3(0f, 0.5f, 81f), Quaternion.identity));
            });
            var screen = player.PlayerUiController.GameScreenView;
            var fishSpawn = player.GameManager.LevelManager.FishSpawnController;

            // The rod must be the controller in hand.
            Assert.IsType<RodItemController>(TakeInHand(player, "fishing_rod"));
            player.transform.position = new Vector3(0f, 0f, 78f);
            // Taps every 0.1 seconds, at most 20 times, until a fish leaves the spawn's count of
            // 3.
            for (var taps = 0; taps < 20 && fishSpawn.FishSpawnCount == 3; taps++)
            {
                TestGame.Run(0.1f);
                Tap(screen.ActionButtons.AttackButton);
            }
            // After 1.2 seconds the HUD is back in simple mode and one of the 3 fish is in the bag
            // as raw_sea_bream, with 2 fish objects left in the scene.
            TestGame.Run(1.2f);

            Assert.Equal("HUD_Simple", screen.CurrentScreenMode);
            Assert.Equal(2, fishSpawn.FishSpawnCount);
            Assert.Equal(1, player.InventoryController.PlayerInventory.GetAmountResourceByName("raw_sea_bream"));
            Assert.Equal(2, Object.FindObjectsOfType<FishController>().Length);
            AssertNoErrors();
        }
    }
}
