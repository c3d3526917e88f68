/*
 * Drives the new-game tutorial quest through the game's own UI, the way a player would: it taps
 * NGUI buttons, sends drag messages and steps frames, then checks the quest's timing, highlights,
 * skipping, saving and loading. Each test boots a game through BootTests.Boot with a tree planted
 * at TreeAt. It then waits for the first step to start and plays steps with PlayStep, which picks
 * its actions by the current task id and steps frames until that id changes. Current is the shared
 * yardstick: it is null both during the delay between steps and after the last one, so loops wait
 * on it rather than on fixed times. Dispose clears the quest manager before any restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.MainManagers.QuestSystem;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.Craft;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.GameUi.QuestSystem.QuestDebug;
using Assets.Scripts.UI.GameUi.QuestSystem.Tutorial;
using Assets.Scripts.Utility;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The tutorial of a new game, played step by step. Each test's quest leaves the event bus
    /// (which outlives the engine's reset) at its end, as it does when its level is left.
    /// </summary>
    public class QuestTests : IDisposable
    {
        /// <summary>
        /// Handed to every BootTests.Boot in a test and never emptied, so an error logged by an
        /// earlier boot still fails a later check; the checks join its entries with separator lines
        /// for the failure message.
        /// </summary>
        private readonly List<string> _errors = new List<string>();
        /// <summary>
        /// Replaced by each Start, so the helpers and Dispose always act on the latest boot; it is
        /// null until the first Start.
        /// </summary>
        private GameManager _game;

        /// <summary>
        /// Read anew on each access, so after a restart it follows the new game's quest.
        /// </summary>
        private Quest Quest => _game.QuestManager.TutorialQuest;

        /// <summary>
        /// First throws when no dialog has a name with that prefix, so this is only read once the
        /// tutorial has created its countdown dialog.
        /// </summary>
        private static TutorialCountdownDialog Dialog => Object.FindObjectsOfType<TutorialCountdownDialog>().First(dialog => dialog.name.StartsWith("TutorialCountDownDialog"));

        /// <summary>
        /// The step that has started and is not done; null while the next one waits.
        /// </summary>
        private string Current
        {
            get
            {
                // A queued task with no GameManager yet, or one already complete, yields null, so
                // the wait before a step and the time after the last one look the same.
                var task = Quest.CurrentTaskFromQueue;
                return task == null || task.GameManager == null || task.IsTaskComplete ? null : task.TaskId;
            }
        }

        /// <summary>
        /// Runs after each test and is also called by tests before a restart; it needs a prior
        /// Start, since _game is null otherwise.
        /// </summary>
        public void Dispose()
        {
            _game.QuestManager.Clear();
        }

        /// <summary>
        /// The island's tree near where the player hunts.
        /// </summary>
        private static readonly Vector3 TreeAt = new Vector3(410f, 0f, -250f);

        /// <summary>
        /// A given data path lets a second Start load what an earlier boot stored there. Start then
        /// steps frames until a step is running, or until 30 seconds of game time have passed.
        /// </summary>
        private void Start(string dataPath = null)
        {
            _game = BootTests.Boot(_errors, dataPath, () => TestGame.PlantTree(TreeAt));
            RunUntil(() => Current != null);
        }

        /// <summary>
        /// Checks done before each 0.1-second frame and gives up silently after 300 frames (30 s),
        /// so callers must assert afterwards; eachFrame runs before every frame, for example to
        /// keep the joystick held.
        /// </summary>
        private static void RunUntil(Func<bool> done, Action eachFrame = null)
        {
            for (var time = 0f; time < 30f && !done(); time += 0.1f)
            {
                eachFrame?.Invoke();
                Frames.Step(0.1f);
            }
        }

        private static void Tap(GameObject go)
        {
            // Calls the onClick handler directly, so it throws if no handler is registered on that
            // object.
            UIEventListener.Get(go).onClick(go);
        }

        private static void CloseDialogs()
        {
            // The shown dialogs are listed before any is tapped, so closing one does not disturb
            // the loop.
            foreach (var dialog in Object.FindObjectsOfType<TutorialCountdownDialog>().Where(dialog => dialog.IsShown))
            {
                Tap(dialog.CloseButton);
            }
        }

        /// <summary>
        /// Drags a slot onto another as NGUI sends it, moving the whole stack when asked how many.
        /// </summary>
        private static void Drag(Component from, Component to)
        {
            from.gameObject.SendMessage("OnDragStart");
            to.gameObject.SendMessage("OnDrop", from.gameObject);
            from.gameObject.SendMessage("OnDragEnd");
            // The picker is answered only when it is shown; otherwise the drop has already moved
            // the item.
            var picker = Object.FindObjectOfType<MoveToInventoryPanel>();
            if (picker != null && picker.IsShown)
            {
                Tap(picker.OkButton);
            }
        }

        private static InventorySlotViewController Slot(InventorySlotsPanel panel, string itemName)
        {
            // Matches the first of the item's Names; empty slots fall out through the
            // null-conditional, and First throws when no slot holds the item.
            return panel.InventorySlotViewControllers.First(slot => slot.ItemHolder?.Item.Names[0] == itemName);
        }

        /// <summary>
        /// Looks at the object and taps the use button.
        /// </summary>
        private void Use(Component target)
        {
            var button = _game.LevelManager.Player.PlayerUiController.GameScreenView.ActionButtons.UseButton.gameObject;
            // Presses and then releases, turning the camera to the target and stepping a frame
            // after each, so both events happen while the camera faces the target.
            foreach (var pressed in new[] {true, false})
            {
                UIEventListener.Get(button).onPress(button, pressed);
                Camera.main.transform.LookAt(target.transform.position);
                Frames.Step(0.1f);
            }
        }

        /// <summary>
        /// Strikes the object with what is in hand, standing on the ground beside it.
        /// </summary>
        private void Strike(Component target, Vector3 from)
        {
            var player = _game.LevelManager.Player;
            // Worked example: the tree at (410, 0, -250) with from (0, 0, -2) puts the player at
            // (410, 0, -252); the height is always forced to 0.
            var at = target.transform.position + from;
            player.transform.position = new Vector3(at.x, 0f, at.z);
            Camera.main.transform.LookAt(target.transform.position);
            Tap(player.PlayerUiController.GameScreenView.ActionButtons.AttackButton);
            // 0.7 s lets each swing play out before Hit checks the step and strikes again.
            TestGame.Run(0.7f);
        }

        private void Hit(Component target, Vector3 from)
        {
            var step = Current;
            // Stops as soon as the step changes, or after 40 strikes; if called between steps,
            // step is null and it strikes while Current stays null.
            for (var hits = 0; hits < 40 && Current == step; hits++)
            {
                Strike(target, from);
            }
        }

        /// <summary>
        /// The tree spawner, once it has moved onto the island's tree.
        /// </summary>
        private static ResourceProducer Tree()
        {
            // Single throws unless exactly one ResourceProducerType.树 producer exists.
            var spawner = Object.FindObjectsOfType<ResourceProducer>().Single(producer => producer.ProducerType == ResourceProducerType.树);
            // Waits until the spawner is within about 1.41 units of TreeAt (squared distance under
            // 2), but returns it after 30 s even if it never got there.
            RunUntil(() => (spawner.transform.position - TreeAt).sqrMagnitude < 2f);
            return spawner;
        }

        /// <summary>
        /// A rock of the island's resource zones before the player; the scene that holds it is not written.
        /// </summary>
        private ResourceProducer Rock()
        {
            // Placed 3 units along world z from the player, and each call adds another rock.
            var rock = Object.Instantiate(Resources.Load<GameObject>("Prefabs/World/StoneResSpawner"),
                _game.LevelManager.Player.transform.position + new Vector3(0f, 0f, 3f), Quaternion.identity).GetComponent<ResourceProducer>();
            // Init hooks the new producer into this game, as the scene's producers are.
            rock.Init(_game);
            return rock;
        }

        /// <summary>
        /// Plays the current step as a player does: closes its dialog and does what it asks.
        /// </summary>
        private void PlayStep()
        {
            // The step is read before anything is done, so the final wait compares against the
            // step that was played rather than the next one.
            var step = Current;
            var player = _game.LevelManager.Player;
            var screen = player.PlayerUiController.GameScreenView;
            var joystick = screen.Joystick;
            CloseDialogs();
            switch (step)
            {
                case "step 1":
                    // Drags the look area by (60, 30) every frame until the step completes.
                    RunUntil(() => Current != step, () => UIEventListener.Get(joystick.LookArea).onDrag(joystick.LookArea, new Vector2(60f, 30f)));
                    break;
                case "step 2":
                    Tap(Slot(screen.QuickSlotsPanel, "water_bottle").gameObject);
                    break;
                case "step 3":
                    var target = ((LocationTask)Quest.GetTasks()[step]).TargetLocation.Position;
                    RunUntil(() => Current != step, () =>
                    {
                        // The direction to the target is turned into the player's local frame and
                        // normalised; for a target straight ahead, way is (0, 0, 1) and the drag
                        // is (0, 100).
                        var way = (Quaternion.Inverse(player.transform.rotation) * (target - player.transform.position)).normalized;
                        UIEventListener.Get(joystick.MoveArea).onPress(joystick.MoveArea, true);
                        UIEventListener.Get(joystick.MoveArea).onDrag(joystick.MoveArea, new Vector2(way.x * 100f, way.z * 100f));
                    });
                    // Releases the stick once the target is reached, so the player does not keep
                    // walking into the next step.
                    UIEventListener.Get(joystick.MoveArea).onPress(joystick.MoveArea, false);
                    break;
                case "step 4":
                    Tap(screen.ActionButtons.GetItemFromGroundButton.gameObject);
                    break;
                case "step 5":
                    Tap(screen.ModeButtons.InventoryButton);
                    Tap(screen.PlayerPanel.CloseButton);
                    break;
                case "step 6":
                    // The crate stands on the island's hill, which is not written: the player is
                    // put beside it and opens it before he falls.
                    var crate = Object.FindObjectsOfType<InventoryBox>().Single(box => box.Undestroyable);
                    player.transform.position = crate.transform.position + new Vector3(0f, -1f, -1f);
                    Use(crate);
                    CloseDialogs();
                    Tap(screen.PlayerPanel.CloseButton);
                    break;
                case "step 7":
                    // Step 7 needs nothing but this placement; the wait at the end of PlayStep
                    // catches its completion.
                    player.transform.position = new Vector3(407f, 0f, -261f);
                    break;
                case "step 8":
                    Tap(Slot(screen.QuickSlotsPanel, "knife").gameObject);
                    Tap(screen.ModeButtons.AutoAimButton);
                    // One 兔子 is spawned 20 units ahead along world z, and Hit strikes it from 1.5
                    // units along negative x.
                    var zone = new GameObject("Zone").AddComponent<AnimalsSpawnZone>();
                    zone.transform.position = player.transform.position + new Vector3(0f, 0f, 20f);
                    zone.AnimalType = AnimalType.兔子;
                    zone.AnimalsCount = 1;
                    zone.TrackPlayerDistance = 50;
                    zone.Init(_game);
                    Hit(zone.GetComponentInChildren<BasicLifeForm>(), new Vector3(-1.5f, 0f, 0f));
                    break;
                case "step 9":
                    Use(Object.FindObjectOfType<BasicLifeForm>());
                    // Using the body opens its loot panel under RootForChildPanels; its raw_meat
                    // is then dragged onto the last bag slot.
                    var loot = screen.PlayerPanel.RootForChildPanels.GetComponentInChildren<InventorySlotsPanel>();
                    Drag(Slot(loot, "raw_meat"), screen.PlayerPanel.BagInventorySlotsPanel.InventorySlotViewControllers.Last());
                    Tap(screen.PlayerPanel.CloseButton);
                    break;
                case "step 10":
                    // The tree and the rock are both struck from 2 units behind along z.
                    Hit(Tree(), new Vector3(0f, 0f, -2f));
                    break;
                case "step 11":
                    Hit(Rock(), new Vector3(0f, 0f, -2f));
                    break;
                case "step 12":
                    Tap(screen.ModeButtons.CraftButton);
                    // Each Single throws unless exactly one category button or craft slot matches.
                    Tap(screen.CraftPanel.CraftCategoryButtonsRoot.GetComponentsInChildren<CraftCategoryController>().Single(button => button.Category == CraftCategory.Common).gameObject);
                    Tap(screen.CraftPanel.GetComponentsInChildren<CraftSlotController>().Single(slot => slot.NameLabel.text == "itm-campfire").gameObject);
                    Tap(screen.CraftPanel.CraftDescriptionView.StartCraftButton);
                    break;
                case "step 13":
                    Tap(screen.ModeButtons.InventoryButton);
                    // The crafted campfire goes from the bag to a free quick slot and is selected.
                    // The camera is then aimed 2 units in front of the player, and attack, after
                    // 0.5 s, places it.
                    Drag(Slot(screen.PlayerPanel.BagInventorySlotsPanel, "campfire"), screen.QuickSlotsPanel.GetFreeSlotView());
                    Tap(screen.PlayerPanel.CloseButton);
                    CloseDialogs();
                    Tap(Slot(screen.QuickSlotsPanel, "campfire").gameObject);
                    CloseDialogs();
                    Camera.main.transform.LookAt(player.transform.position + player.transform.forward * 2f);
                    TestGame.Run(0.5f);
                    Tap(screen.ActionButtons.AttackButton);
                    break;
            }
            // Waits up to 30 s for the played step to finish; a step that is still running
            // afterwards is left to the caller's asserts.
            RunUntil(() => Current != step);
        }

        private void PlayTo(string step)
        {
            // The target step must still lie ahead, since the loop only exits when Current equals
            // it.
            while (Current != step)
            {
                PlayStep();
                // Waits out the delay before the next step, during which Current is null.
                RunUntil(() => Current != null);
            }
        }

        private void Skip()
        {
            Tap(Object.FindObjectOfType<QuestHintPanel>().SkipTutorialButton.gameObject);
            // 3 s gives the skip time to finish the quest and show the finish dialog.
            TestGame.Run(3);
        }

        private void AssertFinished()
        {
            // The same finished state is required after full play and after every skip path.
            Assert.True(_errors.Count == 0, string.Join("\n----\n", _errors));
            Assert.Equal(QuestStatus.Succes, Quest.Status);
            Assert.True(Dialog.IsShown);
            Assert.Equal("ui_tutorial_finish", Dialog.Content.text);
            Assert.False(_game.QuestManager.TutorialPanel.IsShown);
            Assert.Null(Object.FindObjectOfType<QuestHintPanel>());
            Assert.False(_game.LevelManager.Player.PlayerMovementController.Locked);
        }

        [Fact]
        public void ThePlayerPlaysTheThirteenStepsWithTheirHintsAndHighlightsToTheFinishDialog()
        {
            Start();
            var panel = _game.QuestManager.TutorialPanel;
            // Only these steps have a highlight widget; the other steps are not checked for one.
            var highlights = new Dictionary<string, PulseTutorialWidget>
            {
                {"step 1", panel.LookAroundTutorialWidget}, {"step 2", panel.QuickSlotsTutorialWidget},
                {"step 3", panel.MovingTutorialWidget}, {"step 5", panel.OpenInventoryTutorialWidget},
                {"step 8", panel.KillEnemyTutorialWidget}, {"step 12", panel.CraftItemTutorialWidget},
                {"step 13", panel.PlaceItemTutorialWidget}
            };
            Assert.Equal("quest_verb_look_around", Object.FindObjectOfType<QuestHintPanel>().Label.text);

            while (Quest.Status != QuestStatus.Succes)
            {
                var step = Current;
                var task = Quest.GetTasks()[step];
                // Every step except step 7 opens with the countdown dialog shown.
                Assert.True(step == "step 7" || Dialog.IsShown, step);
                Assert.True(!highlights.ContainsKey(step) || highlights[step].IsShowing, step);
                PlayStep();
                // task was taken before playing, so this checks the step just played, not the next
                // one.
                Assert.True(task.IsTaskComplete, step);
                Assert.True(!highlights.ContainsKey(step) || !highlights[step].IsShowing, step);
                // Success also ends the wait, since after the last step Current stays null.
                RunUntil(() => Current != null || Quest.Status == QuestStatus.Succes);
            }
            // One more second lets the finish dialog appear before the checks.
            TestGame.Run(1);

            AssertFinished();
        }

        /// <summary>
        /// The campfire is moved to another bag slot while the inventory is open the first time.
        /// </summary>
        [Fact]
        public void ThePlaceStepHighlightsTheCampfireInTheBagAgainOnEachOpening()
        {
            Start();
            PlayTo("step 13");
            CloseDialogs();
            var screen = _game.LevelManager.Player.PlayerUiController.GameScreenView;
            var bag = screen.PlayerPanel.BagInventorySlotsPanel;
            var highlight = _game.QuestManager.TutorialPanel.PlaceItemTutorialWidget;
            Tap(screen.ModeButtons.InventoryButton);
            TestGame.Run(1);
            // The first position is recorded, and the campfire is then moved to the first empty
            // bag slot.
            var first = Slot(bag, "campfire").Root.transform.position;
            Drag(Slot(bag, "campfire"), bag.InventorySlotViewControllers.First(slot => slot.ItemHolder == null));
            Tap(screen.PlayerPanel.CloseButton);
            CloseDialogs();
            Assert.False(highlight.IsShowing);

            Tap(screen.ModeButtons.InventoryButton);
            TestGame.Run(1);

            // On reopening, the highlight shows again and sits on the slot's new position, not the
            // recorded one.
            Assert.True(highlight.IsShowing);
            Assert.NotEqual(first, Slot(bag, "campfire").Root.transform.position);
            Assert.Equal(Slot(bag, "campfire").Root.transform.position, highlight.transform.position);
            Assert.True(_errors.Count == 0, string.Join("\n----\n", _errors));
        }

        [Fact]
        public void EachStepStartsTwoSecondsAfterTheLastOneButThePickUpFollowsTheWalkAtOnce()
        {
            Start();
            PlayStep();
            // 1.8 s after step 1 ends, step 2 has not started; 0.3 s later (2.1 s) it has, which
            // brackets the two-second delay.
            TestGame.Run(1.8f);

            Assert.Null(Current);
            TestGame.Run(0.3f);
            Assert.Equal("step 2", Current);

            PlayTo("step 3");
            PlayStep();
            // Step 4 is running as soon as PlayStep returns from step 3, with no delay. Single
            // also throws unless exactly one world item lies there to pick up.
            Assert.Equal("step 4", Current);
            Assert.Equal(1, Object.FindObjectsOfType<WorldItem>().Single().ItemHolder.Amount);
        }

        [Fact]
        public void TheHintsLabelComesBackToItsPlaceAfterANewStepAndAHighlightWithOrWithoutGlowHidesOpaque()
        {
            Start();
            var label = Object.FindObjectOfType<QuestHintPanel>().Label;
            // The label's resting local position is recorded before any step change moves it.
            var place = label.transform.localPosition;
            PlayStep();
            RunUntil(() => Current != null);
            // 1.5 s after step 2 starts, the label must be back at the recorded position.
            TestGame.Run(1.5f);
            Assert.Equal("step 2", Current);
            Assert.Equal(place, label.transform.localPosition);

            var highlight = _game.QuestManager.TutorialPanel.KillEnemyTutorialWidget;
            // With the glow off, the background fades below full alpha while shown, and Hide both
            // deactivates the widget and restores alpha 1.
            highlight.Glow.enabled = false;
            highlight.Show();
            TestGame.Run(0.3f);
            Assert.True(highlight.Background.color.a < 1f);
            highlight.Hide();

            Assert.False(highlight.gameObject.activeSelf);
            Assert.Equal(1f, highlight.Background.color.a);

            highlight.Glow.enabled = true;
            // With the glow on, Hide must still leave the background fully opaque.
            highlight.Show();
            TestGame.Run(0.3f);
            highlight.Hide();
            Assert.Equal(1f, highlight.Background.color.a);
            Assert.True(_errors.Count == 0, string.Join("\n----\n", _errors));
        }

        /// <summary>
        /// Step 1 reports its own completion, step 8 (like 9, 12 and 13) does not, step 4 has locked
        /// the player, and between steps the next one has not started.
        /// </summary>
        [Fact]
        public void SkipFinishesTheTutorialFromEachKindOfStepAndFromTheDelayBeforeOne()
        {
            Start();
            Skip();
            AssertFinished();

            // Each restart is preceded by Dispose, as at the end of a test.
            Dispose();
            Start();
            PlayTo("step 8");
            Skip();
            AssertFinished();

            Dispose();
            Start();
            PlayTo("step 4");
            CloseDialogs();
            TestGame.Run(0.2f);
            Skip();
            AssertFinished();

            Dispose();
            Start();
            // PlayStep returns once step 1 completes, so this skip falls in the delay before step
            // 2, and no step starts after it.
            PlayStep();
            Skip();
            Assert.Null(Current);
            AssertFinished();
        }

        [Fact]
        public void ASavedTutorialContinuesAtItsStepWithItsCount()
        {
            // Both boots share this data path, so the second loads what the first stored.
            var dataPath = TestGame.NewDataPath();
            Start(dataPath);
            PlayTo("step 10");
            CloseDialogs();
            // A single strike gathers only part of the wood; the count is read before leaving.
            Strike(Tree(), new Vector3(0f, 0f, -2f));
            var wood = ((GatherOrBuyItemTask)Quest.CurrentTaskFromQueue).CurrentCount;
            // The trip to the main island runs for 1 s before the quest is cleared, and Start then
            // boots again on the same path.
            var worldMap = (WorldMapDialogView)_game.DisplayManager.ShowDialogView("WorldMapDialog");
            Tap(worldMap.MainIsland);
            TestGame.Run(1);
            Dispose();

            Start(dataPath);

            Assert.Equal("step 10", Current);
            // The count must be partial (1 to 19), so a resumed step cannot be mistaken for a
            // fresh or finished one.
            Assert.InRange(wood, 1, 19);
            Assert.Equal(wood, ((GatherOrBuyItemTask)Quest.CurrentTaskFromQueue).CurrentCount);
            // The nine steps before step 10 count as complete after loading.
            Assert.All(Quest.GetTasks().Values.Take(9), task => Assert.True(task.IsTaskComplete));
            var quickSlots = _game.LevelManager.Player.PlayerUiController.GameScreenView.QuickSlotsPanel;
            // The knife is selected again before PlayStep strikes the tree.
            Tap(Slot(quickSlots, "knife").gameObject);
            PlayStep();
            RunUntil(() => Current != null);
            Assert.Equal("step 11", Current);
            Assert.True(_errors.Count == 0, string.Join("\n----\n", _errors));
        }

        [Fact]
        public void AGameSavedWithoutATutorialQuestContinuesAndStartsTheTutorial()
        {
            var dataPath = TestGame.NewDataPath();
            Start(dataPath);
            // Clearing the quest before saving leaves data with no tutorial quest; the next boot
            // must still start the tutorial at step 1.
            _game.QuestManager.Clear();
            _game.DataManager.SaveLoadManager.SaveGame(false);

            Start(dataPath);

            Assert.True(_errors.Count == 0, string.Join("\n----\n", _errors));
            Assert.Equal("step 1", Current);
        }

        /// <summary>
        /// Tasks that the tutorial does not use, fed by the player's bag and a campfire.
        /// </summary>
        [Fact]
        public void TheTasksShowTheCountThatCompletedThemAndTellItOnce()
        {
            Start();
            var notices = 0;
            // ProgressChanged counts the notices; adding both wood in one AddItem must complete
            // the task and notify exactly once.
            var gather = new GatherOrBuyItemTask("gather", "wood", 2) {ProgressChanged = task => notices++};
            gather.StartTask(_game);
            _game.LevelManager.Player.InventoryController.PlayerInventory.AddItem("wood", 2);
            var convert = new ConvertItemTask("convert", ConvertDevice.Campfire, "raw_meat", 1);
            convert.StartTask(_game);
            // A campfire with wood as fuel and raw_meat as source; StartAction runs the conversion
            // within the call.
            var campfire = GameResourcesManager.InstantiateFromReference(FactoryManager.ItemBasePool.GetItem("campfire").Prefab);
            campfire.Initialize(_game);
            var cooking = campfire.GetComponent<CampFireInteractive>();
            cooking.FuelInventory.Add(FactoryManager.ItemHolderFactory.GetItem("wood"));
            cooking.SourceInventory.Add(FactoryManager.ItemHolderFactory.GetItem("raw_meat"));
            cooking.StartAction();

            Assert.True(gather.IsTaskComplete);
            Assert.Equal(1, notices);
            Assert.True(convert.IsTaskComplete);
            // ToString shows the count that completed the task, here 1/1.
            Assert.Contains(" 1/1 ", convert.ToString());
            // A task that has not started shows its verb key, 0 of its count, and the animal's
            // key.
            Assert.Equal("quest_verb_kill 0/1 lifeform_fox", new KillEnemyTask("kill", AnimalType.狐狸, 1).ToString());
            convert.Clear();
        }
    }
}
