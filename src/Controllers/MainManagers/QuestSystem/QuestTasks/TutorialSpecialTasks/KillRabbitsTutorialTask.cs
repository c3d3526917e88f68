/*
 * Tutorial variant of the kill-enemy task that teaches auto-aim. On start it subscribes to
 * auto-aim mode changes, moves the tutorial hint over the auto-aim button and opens the tutorial
 * dialog. The hint hides once auto-aim is switched on, and completion switches auto-aim off and
 * drops the subscription.
 */
namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    using System;
    using EventBus;
    using EventBus.Messages;
    using Interfaces;
    using Models.SaveModels.NewSaveSystem;
    using UI.GameUi.QuestSystem.Tutorial;
    using World.Spawn;

    public class KillRabbitsTutorialTask : KillEnemyTask
    {
        private TutorialCountdownDialog _dialog;

        public KillRabbitsTutorialTask(string id, AnimalType targetEnemyType, int targetEnemyCount) : base(id,targetEnemyType, targetEnemyCount)
        {
            TaskType = QuestTasksTypes.KillEnemyTutorial;
        }

        public override void StartTask(GameManager gameManager)
        {
            base.StartTask(gameManager);
            // Subscribed after base.StartTask, which sets GameManager, because the message handler
            // reads it.
            EventBus.Instance.Subscribe(Topic.OnSetAutoAimMode, this);
            GameManager.QuestManager.TutorialPanel.KillEnemyTutorialWidget.transform.position = GameManager.LevelManager.Player.PlayerUiController
                .GameScreenView.ModeButtons.AutoAimButton.transform.position;

            _dialog = GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog") as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Description);
            }
        }

        public override void CompleteTask()
        {
            base.CompleteTask();
            // Turns auto-aim off at completion, so the player leaves the tutorial in manual
            // aiming.
            GameManager.LevelManager.Player.SetAutoAimMode(false);
            EventBus.Instance.Unsubscribe(Topic.OnSetAutoAimMode, this);
        }

        public override void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            base.ReceiveMessage(baseMessage);
            var autoAimMessage = baseMessage as AutoAimModeMessage;
            // Only switching auto-aim on hides the hint; switching it off leaves the hint as it
            // is.
            if (autoAimMessage != null && autoAimMessage.NewMode)
            {
                GameManager.QuestManager.TutorialPanel.KillEnemyTutorialWidget.Hide();
            }
        }

        public override void Clear()
        {
            EventBus.Instance.Unsubscribe(Topic.OnSetAutoAimMode, this);
        }
    }
}
