/*
 * Tutorial version of the quick-slot use task for a water bottle. With a bottle in the inventory
 * it shows the quick-slot highlight, lowers thirst and shows a dialog; otherwise it completes at
 * once.
 */
using static Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.QuestSystem.Tutorial;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    public class UseWaterTutorialFromQuickSlotTask : UseItemFromQuickSlotTask
    {
        private TutorialCountdownDialog _dialog;

        public UseWaterTutorialFromQuickSlotTask(string id, string itemName = "water_bottle") : base(id, itemName)
        {
            // Overrides the task type set by the base constructor, which also sets TaskId.
            TaskType = Interfaces.QuestTasksTypes.UseWaterTutorial;
        }

        public override void StartTask(GameManager gameManager)
        {
            base.StartTask(gameManager);
            if (GameManager.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName("water_bottle") > 0)
            {
                gameManager.QuestManager.TutorialPanel.Panel.depth = 1;
                gameManager.QuestManager.TutorialPanel.QuickSlotsTutorialWidget.Show();
                 var item = ItemBasePool.GetItem("water_bottle") as ItemFood;
                if (item != null)
                {
                    // Thirst is reduced by exactly the bottle's thirst effect value.
                    GameManager.LevelManager.Player.PlayerStatsController.Thirst.CurrentValue -= item.Effects["thirst"];
                }
                _dialog = GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog", null) as TutorialCountdownDialog;
                if (_dialog != null)
                {
                    _dialog.SetData(TaskTitle, Description);
                }
            }
            else
            {
                // Completing here also unsubscribes the quick-slot listener that base.StartTask
                // just added.
                CompleteTask();
            }
        }
    }
}
