/*
 * Tutorial variant of the convert-item task that adds on-screen guidance. On start it places a
 * tutorial hint widget over the campfire panel's start-convert button and opens the tutorial
 * dialog with the task's title and description. When a convert-started message arrives, it hides
 * the hint. Completion and Clear both drop the task's subscription to the convert-started topic.
 */
namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    using System;
    using EventBus;
    using EventBus.Messages;
    using Interfaces;
    using Models.SaveModels.NewSaveSystem;
    using UI.GameUi.GameInventory;
    using UI.GameUi.QuestSystem.Tutorial;

    public class ConvertItemTutorialTask : ConvertItemTask
    {
        private TutorialCountdownDialog _dialog;

        public ConvertItemTutorialTask(string id, ConvertDevice targetConvertDevice,
            string targetItemName, int targetCount) : base(id, targetConvertDevice, targetItemName, targetCount)
        {
            TaskType = QuestTasksTypes.ConvertItemTutorial;
        }

        public override void StartTask(GameManager gameManager)
        {
            base.StartTask(gameManager);

            // The hint widget is repositioned only if a campfire panel is found among the player's
            // child panels; otherwise it keeps its current position and size.
            var convertWidget = GameManager.QuestManager.TutorialPanel.ConvertItemTutorialWidget.GetComponent<UIWidget>();

            var campfirePanel = GameManager.LevelManager.Player.PlayerUiController.GameScreenView.PlayerPanel
                .RootForChildPanels.GetComponentInChildren<CampfirePanel>();

            if (campfirePanel != null)
            {
                var startConvertButton = campfirePanel.StartConvertButton.GetComponent<UIWidget>();
                if (startConvertButton != null)
                {
                    convertWidget.transform.position = startConvertButton.transform.position;
                    // Makes the hint 44 units wider and taller than the button so it surrounds it;
                    // a 200x60 button gives a 244x104 hint.
                    convertWidget.SetDimensions(startConvertButton.width + 44, startConvertButton.height + 44);
                }
            }

            _dialog = GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog") as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Description);
            }
        }

        public override void CompleteTask()
        {
            base.CompleteTask();
            EventBus.Instance.Unsubscribe(Topic.OnConvertItemStarted, this);
        }

        public override void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // The base task handles the message first, so its own progress handling still runs
            // before the hint is hidden.
            base.ReceiveMessage(baseMessage);
            if (baseMessage.MessageType == Topic.OnConvertItemStarted)
            {
                var message = baseMessage as ConvertItemMessage;
                // The hint is hidden only if the message is actually a ConvertItemMessage; other
                // message types under this topic are ignored.
                if (message != null)
                {
                    GameManager.QuestManager.TutorialPanel.ConvertItemTutorialWidget.Hide();
                }
            }
        }

        public override void Clear()
        {
            EventBus.Instance.Unsubscribe(Topic.OnConvertItemStarted, this);
        }
    }
}
