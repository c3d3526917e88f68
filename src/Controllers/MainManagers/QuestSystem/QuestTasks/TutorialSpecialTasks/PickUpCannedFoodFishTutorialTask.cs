using Assets.Scripts.UI.GameUi.QuestSystem.Tutorial;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    /// <summary>
    /// Pick-up step that locks player movement and highlights the pick-up button until the canned
    /// fish is collected.
    /// </summary>
    public class PickUpCannedFoodFishTutorialTask : PickUpWorldItemTask
    {
        private TutorialCountdownDialog _dialog;
        private UIWidget _widget;

        public PickUpCannedFoodFishTutorialTask(string id, string targetItem = "canned_food_fish") : base(id, targetItem)
        {
            TaskId = id;
            TaskType = Interfaces.QuestTasksTypes.PickUpCannedFoodFishTutorial;
        }

        public override void StartTask(GameManager gameManager)
        {
            base.StartTask(gameManager);

            _dialog = GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog", null) as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Description);
                _dialog.OnCloseAction += OnCloseTutorialDialog;
            }
        }

        /// <summary>
        /// Movement is locked only after the dialog closes, so the player stays near the item
        /// while learning the button. The dialog is shown again by later steps, so the handler
        /// removes itself.
        /// </summary>
        private void OnCloseTutorialDialog(UiBaseView view)
        {
            _dialog.OnCloseAction -= OnCloseTutorialDialog;
            GameManager.LevelManager.Player.ForceLockMovement(true);
            _widget = this.GameManager.QuestManager.TutorialPanel.PickUpItemTutorialWidget.GetComponent<UIWidget>();
            _widget.CalculateBounds();

            _widget.transform.position = this.GameManager.LevelManager.Player.PlayerUiController
                .GameScreenView.ActionButtons.GetItemFromGroundButton.transform.position;
            this.GameManager.QuestManager.TutorialPanel.PickUpItemTutorialWidget.Show();
        }

        public override void CompleteTask()
        {
            // Unlocks movement before base completion, because otherwise the lock from StartTask
            // would outlast the task: the force lock kept Locked set each frame, so both are cleared.
            GameManager.LevelManager.Player.ForceLockMovement(false);
            GameManager.LevelManager.Player.LockMovement(false);
            base.CompleteTask();
        }
    }
}
