/*
 * Tutorial variant of the have-item task that opens the tutorial dialog with the task's title and
 * description before running the base start logic.
 */
namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    using Interfaces;
    using Models.SaveModels.NewSaveSystem;
    using UI.GameUi.QuestSystem.Tutorial;

    public class HaveItemTutorialTask : HaveItemTask
    {
        private TutorialCountdownDialog _dialog;

        public HaveItemTutorialTask(string id, string targetItemName, int targetCount) : base(id,targetItemName, targetCount)
        {
            TaskType = QuestTasksTypes.HaveItemTutorial;
        }

        public override void StartTask(GameManager gameManager)
        {
            // Uses the gameManager argument because GameManager is not set until the base
            // StartTask call below.
            _dialog = gameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog") as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Description);
            }

            base.StartTask(gameManager);
        }
    }
}
