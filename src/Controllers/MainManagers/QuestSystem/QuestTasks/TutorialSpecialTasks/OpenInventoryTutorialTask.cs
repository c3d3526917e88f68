/*
 * Teaches opening and closing the backpack. On start it places a tutorial highlight over the
 * inventory button, listens for the inventory open and close topics, and shows a countdown dialog.
 * Opening the inventory hides the highlight and shows a second dialog with the task description.
 * Closing it completes the task, which drops both subscriptions and raises ProgressChanged. Only
 * the completion flag is saved, and Clear removes the subscriptions without completing the task.
 */
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem;
using Assets.Scripts.UI.GameUi.QuestSystem.Tutorial;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    public class OpenInventoryTutorialTask : QuestTaskBase, ISubscriber
    {
        /// <summary>
        /// Holds the most recently shown countdown dialog; each inventory open replaces it.
        /// </summary>
        private TutorialCountdownDialog _dialog;

        public OpenInventoryTutorialTask(string id)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.OpenInvetoryTutorialTask;
        }
        public override BaseSceneSaveModel GetModel()
        {
            return new TaskSaveModel
            {
                Id = TaskId,
                IsComplete = IsTaskComplete
            };
        }

        public override void SetModel(BaseSceneSaveModel baseSaveModel)
        {
            // Models of any other type are ignored, so the completion flag stays unchanged.
            var model = baseSaveModel as TaskSaveModel;
            if (model != null)
            {
                IsTaskComplete = model.IsComplete;
            }
        }

        public override void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;

            var controller = this.GameManager.QuestManager.TutorialPanel.OpenInventoryTutorialWidget.GetComponent<UIWidget>();
            controller.CalculateBounds();

            // The highlight takes the inventory button's world position, so it sits over the
            // button the player must press.
            controller.transform.position = this.GameManager.LevelManager.Player.PlayerUiController
                .GameScreenView.ModeButtons.InventoryButton.transform.position;

            // Both subscriptions stay in place until CompleteTask or Clear removes them.
            EventBus.EventBus.Instance.Subscribe(Topic.OnOpenInventory, this);
            EventBus.EventBus.Instance.Subscribe(Topic.OnCloseInventory, this);
            _dialog = this.GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog", null) as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Localization.Get("quest_verb_check_backpack"));
            }
        }

        public override void CompleteTask()
        {
            // The guard makes repeated calls do nothing, for example a second close message, so
            // ProgressChanged fires once.
            if (IsTaskComplete == false)
            {
                IsTaskComplete = true;
                EventBus.EventBus.Instance.Unsubscribe(Topic.OnOpenInventory, this);
                EventBus.EventBus.Instance.Unsubscribe(Topic.OnCloseInventory, this);
                if(ProgressChanged != null) ProgressChanged(this);
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.OnOpenInventory)
            {
                // The open topic reuses the same dialog prefab, now with the task's Description
                // instead of the check-backpack text shown at start.
                this.GameManager.QuestManager.TutorialPanel.OpenInventoryTutorialWidget.Hide();
                _dialog = this.GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog", null) as TutorialCountdownDialog;
                if (_dialog != null)
                {
                    _dialog.SetData(TaskTitle, Description);
                }
            }
            else if (baseMessage.MessageType == Topic.OnCloseInventory)
            {
                // Closing the inventory is what finishes the task.
                CompleteTask();
            }
        }

        public override string ToString()
        {
            return string.Format("{0}", Localization.Get("quest_verb_open_inventory"));
        }

        public override void Clear()
        {
            // Unsubscribes without setting IsTaskComplete or raising ProgressChanged.
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnOpenInventory, this);
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnCloseInventory, this);
        }
    }
}
