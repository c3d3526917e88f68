/*
 * Tutorial variant of the loot-item task that opens the tutorial dialog with the task's title and
 * description after the base start logic runs.
 */
namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    using Interfaces;
    using Models.SaveModels.NewSaveSystem;
    using UI.GameUi.QuestSystem.Tutorial;

    public class LootItemMeatTutorialTask : LootItemTask
    {
        private TutorialCountdownDialog _dialog;

        public LootItemMeatTutorialTask(string id, string targetItem, int targetCount) : base(id, targetItem, targetCount)
        {
            TaskType = QuestTasksTypes.LootItemMeatTutorial;
        }

        public override void StartTask(GameManager gameManager)
        {
            base.StartTask(gameManager);
            // Runs after base.StartTask so GameManager is already set.
            _dialog = GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog") as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Description);
            }
        }
    }
}
