using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.QuestSystem;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks;
using Assets.Scripts.UI.GameUi.QuestSystem.QuestDebug;
using Assets.Scripts.UI.GameUi.QuestSystem.Tutorial;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tutorial of a new game, played through its steps. The quest leaves the (static) event
    /// bus after each test, as it does when the level is left.
    /// </summary>
    public class QuestTests : IDisposable
    {
        private readonly List<string> _errors = new List<string>();
        private GameManager _game;

        private Quest Quest => _game.QuestManager.TutorialQuest;

        private static TutorialCountdownDialog Dialog => Object.FindObjectsOfType<TutorialCountdownDialog>().First(dialog => dialog.name.StartsWith("TutorialCountDownDialog"));

        /// <summary>
        /// The id of the step that has started, null while the next one waits for its delay.
        /// </summary>
        private string Current => Quest.CurrentTaskFromQueue?.GameManager == null || Quest.CurrentTaskFromQueue.IsTaskComplete ? null : Quest.CurrentTaskFromQueue.TaskId;

        public void Dispose()
        {
            _game.QuestManager.Clear();
        }

        private static void Tap(GameObject go)
        {
            UIEventListener.Get(go).onClick(go);
        }

        private static void CloseDialogs()
        {
            foreach (var dialog in Object.FindObjectsOfType<TutorialCountdownDialog>().Where(dialog => dialog.IsShown))
            {
                Tap(dialog.CloseButton);
            }
        }

        private void Skip()
        {
            Tap(Object.FindObjectOfType<QuestHintPanel>().SkipTutorialButton.gameObject);
            TestGame.Run(3);
        }

        private void AssertFinished()
        {
            Assert.True(_errors.Count == 0, string.Join("\n----\n", _errors));
            Assert.Equal(QuestStatus.Succes, Quest.Status);
            Assert.Equal("ui_tutorial_finish", Dialog.Content.text);
            Assert.True(Dialog.IsShown);
            Assert.False(_game.QuestManager.TutorialPanel.IsShown);
            Assert.False(Object.FindObjectOfType<QuestHintPanel>().IsShown);
        }

        private void Start(string dataPath = null)
        {
            _game = BootTests.Boot(_errors, dataPath);
            RunUntil(() => Current == "step 1");
        }

        private static void RunUntil(Func<bool> done, Action eachFrame = null)
        {
            for (var time = 0f; time < 30f && !done(); time += 0.1f)
            {
                eachFrame?.Invoke();
                Frames.Step(0.1f);
            }
        }

        /// <summary>
        /// Plays the current step as a player does: reads its dialog, closes it and does what it asks.
        /// </summary>
        private void PlayStep()
        {
            var step = Current;
            var player = _game.LevelManager.Player;
            var screen = player.PlayerUiController.GameScreenView;
            CloseDialogs();
            switch (step)
            {
                case "step 1":
                    RunUntil(() => Current != step, () => player.PlayerMovementController.OnRotation(new Vector2(1f, 1f)));
                    break;
                case "step 2":
                    Tap(screen.QuickSlotsPanel.InventorySlotViewControllers.First(slot => slot.ItemHolder?.Item.Names[0] == "water_bottle").gameObject);
                    break;
                case "step 3":
                    var target = ((LocationTask)Quest.GetTasks()[step]).TargetLocation.Position;
                    RunUntil(() => Current != step, () =>
                    {
                        var way = (Quaternion.Inverse(player.transform.rotation) * (target - player.transform.position)).normalized;
                        player.PlayerMovementController.OnPlayerMove(new Vector2(way.x, way.z));
                    });
                    break;
            }
            RunUntil(() => Current != step);
        }

        private void PlayTo(string step)
        {
            while (Current != step)
            {
                PlayStep();
                RunUntil(() => Current != null);
            }
        }

        [Fact]
        public void EachStepStartsTwoSecondsAfterTheLastOneButThePickUpFollowsTheWalkAtOnce()
        {
            Start();
            PlayStep();
            TestGame.Run(1.8f);

            Assert.Null(Current);
            TestGame.Run(0.3f);
            Assert.Equal("step 2", Current);

            PlayTo("step 3");
            PlayStep();
            Assert.Equal("step 4", Current);
        }

        [Fact]
        public void SkipFinishesTheTutorialFromAStartedStepAndFromTheDelayBeforeOne()
        {
            Start();
            Skip();
            AssertFinished();

            Dispose();
            Start();
            PlayStep();
            Skip();
            Assert.Null(Current);
            AssertFinished();
        }
    }
}
