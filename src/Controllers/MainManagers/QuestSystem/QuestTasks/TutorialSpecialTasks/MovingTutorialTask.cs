/*
 * Tutorial variant of the location task that sends the player to a target spot. On start it locks
 * item pickup through the world interaction controller, widens the per-frame update range, opens
 * the tutorial dialog, and spawns one canned fish item at the target position, renaming the
 * location after that item's localized name. Completion lifts the pickup lock.
 */
namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    using Interfaces;
    using static Models.FactoryManager;
    using Models.Items;
    using Models.SaveModels;
    using Models.SaveModels.NewSaveSystem;
    using UI.GameUi.QuestSystem.Tutorial;
    using UnityEngine;

    public class MovingTutorialTask : LocationTask
    {
        private TutorialCountdownDialog _dialog;

        public MovingTutorialTask(string id, QuestLocation targetLocation) : base(id,targetLocation)
        {
            TaskType = QuestTasksTypes.MovingTutorial;
        }

        public override void StartTask(GameManager gameManager)
        {
            base.StartTask(gameManager);
            GameManager.LevelManager.Player.WorldInteractionController.TutorialPickUpItemLock = true;
            // Adds 100 to the squared radius: a radius of 10 gives a SqrRadius of 100 and a
            // fast-update range of 200.
            FastUpdateSqrRadius = SqrRadius + 100;

            _dialog = GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog") as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Description);
            }

            SpawnFoodFish();
        }

        private void SpawnFoodFish()
        {
            ItemBase food = ItemBasePool.GetItem("canned_food_fish");
            // Overwrites the location's name with the item's localized name.
            TargetLocation.Name = Localization.Get(food.LocalizedName);
            GameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(
                ItemHolderFactory.GetItem(food.Names[0], 1, 1),
                TargetLocation.Position,
                Vector3.zero);
        }

        public override void CompleteTask()
        {
            base.CompleteTask();
            // The guard skips releasing the lock when no game manager has been assigned, because
            // it cannot be reached without one.
            if (GameManager == null)
            {
                return;
            }
            GameManager.LevelManager.Player.WorldInteractionController.TutorialPickUpItemLock = false;
        }
    }
}
