/*
 * Tutorial task that completes when the player opens a campfire. StartTask subscribes to the
 * campfire-open topic and opens the tutorial dialog; the first campfire-open message completes the
 * task. Completion unsubscribes and opens a second tutorial dialog with fixed cooking
 * instructions, and progress is reported only when that dialog is closed. Only the id and
 * completion flag are saved.
 */
namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    using EventBus;
    using EventBus.Messages;
    using Interfaces;
    using Models.SaveModels;
    using Models.SaveModels.NewSaveSystem;
    using Models.SaveModels.NewSaveSystem.QuestSystem;
    using UI.GameUi.QuestSystem.Tutorial;

    public class OpenCampfireTutorialTask : QuestTaskBase, ISubscriber
    {
        private TutorialCountdownDialog _dialog;

        public OpenCampfireTutorialTask(string id)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.OpenCampfireTutorial;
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
            var model = baseSaveModel as TaskSaveModel;
            if (model != null)
            {
                IsTaskComplete = model.IsComplete;
            }
        }

        public override void StartTask(GameManager gameManager)
        {
            // Sets GameManager directly rather than through the base StartTask.
            GameManager = gameManager;
            EventBus.Instance.Subscribe(Topic.OnOpenCampfire, this);
            _dialog = GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog") as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Description);
            }
        }

        public override void CompleteTask()
        {
            // Guard so repeated campfire messages or calls do not reopen the dialog or attach a
            // second close handler.
            if (IsTaskComplete)
            {
                return;
            }
            IsTaskComplete = true;
            EventBus.Instance.Unsubscribe(Topic.OnOpenCampfire, this);
            // Reuses the same dialog field for the follow-up instruction dialog.
            _dialog = GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog") as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(
                    "Обучение: Приготовление еды", 
                    "Для того чтобы приготовить мясо, добавьте в костер дров и положите туда мясо. Чтобы мясо начало жариться, подожгите костёр");
                // Reporting progress from the close handler keeps the next step from starting
                // while the instructions are on screen; if no dialog is returned, no handler is
                // attached and ProgressChanged is not raised.
                _dialog.OnCloseAction += view =>
                {
                    if (ProgressChanged != null)
                        ProgressChanged.Invoke(this);
                };
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.OnOpenCampfire)
            {
                CompleteTask();
            }
        }

        public override string ToString()
        {
            return Localization.Get("quest_verb_open_campfire");
        }

        public override void Clear()
        {
            EventBus.Instance.Unsubscribe(Topic.OnOpenCampfire, this);
        }
    }
}
