/*
 * Counts kills of one AnimalType. After StartTask subscribes to OnLifeFormDeath, each death
 * message whose lifeform type equals the target adds one to CurrentEnemyCount. Reaching
 * TargetEnemyCount completes the task and unsubscribes. ProgressChanged follows every matching
 * death while the task is incomplete. The count is saved while the task is incomplete, and
 * ToString names the target through a per-instance table of localization keys.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks
{
    public class KillEnemyTask : QuestTaskBase, ISubscriber
    {
        /// <summary>
        /// Maps each AnimalType to the localization key that ToString passes to Localization.Get.
        /// ToString indexes this table directly, so every type a task targets needs an entry.
        /// AnimalType.None maps to an empty string.
        /// </summary>
        public Dictionary<AnimalType, string> AnimalLocalization;

        public KillEnemyTask(string id, AnimalType targetEnemyType, int targetEnemyCount)
        {
            // The table is built anew for each task instance. Because the field is public, other
            // code can change its entries.
            AnimalLocalization = new Dictionary<AnimalType, string>()
            {
                {AnimalType.None, string.Empty},
                {AnimalType.熊, "lifeform_bear"},
                {AnimalType.公猪, "lifeform_boar"},
                {AnimalType.鹿, "lifeform_deer"},
                {AnimalType.狐狸, "lifeform_fox"},
                {AnimalType.兔子, "lifeform_rabbit"},
                {AnimalType.狼, "lifeform_wolf"},
                {AnimalType.僵尸, "lifeform_zombie"},
            };

            TaskId = id;
            TaskType = QuestTasksTypes.KillEnemy;
            TargetEnemyType = targetEnemyType;
            TargetEnemyCount = targetEnemyCount;
        }

        public AnimalType TargetEnemyType { get; protected set; }

        public int TargetEnemyCount { get; protected set; }

        public int CurrentEnemyCount { get; protected set; }

        public override BaseSceneSaveModel GetModel()
        {
            var saveModel = new TaskSaveModel();
            saveModel.Id = TaskId;
            saveModel.IsComplete = IsTaskComplete;
            // The kill count is saved only while the task is incomplete.
            if (!IsTaskComplete)
            {
                saveModel.CurrentValue = CurrentEnemyCount;
            }
            return saveModel;
        }

        public override void SetModel(BaseSceneSaveModel baseSaveModel)
        {
            var saveModel = baseSaveModel as TaskSaveModel;
            // A null model, or a model of another type, leaves the task's state unchanged.
            if (saveModel != null)
            {
                IsTaskComplete = saveModel.IsComplete;
                CurrentEnemyCount = saveModel.CurrentValue;
            }
        }

        public override void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;
            EventBus.EventBus.Instance.Subscribe(Topic.OnLifeFormDeath, this);
        }

        public override void CompleteTask()
        {
            // This is unconditional, but UpdateProgress calls it only once: when the count first
            // reaches the target.
            IsTaskComplete = true;
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnLifeFormDeath, this);
        }

        /// <summary>
        /// Because this method is virtual, a subclass can replace the filter and still call the
        /// protected UpdateProgress.
        /// </summary>
        public virtual void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.OnLifeFormDeath)
            {
                var myMessage = baseMessage as LifeFormDeathMessage;
                // Nothing but the lifeform's type is compared, so every death of that type counts
                // toward the task.
                if (myMessage != null && myMessage.BasicLifeform.Type == TargetEnemyType)
                {
                    UpdateProgress();
                }
            }
        }

        protected void UpdateProgress()
        {
            if (!IsTaskComplete)
            {
                // Each message adds exactly one, so the count stops at the target. For example,
                // with a target of 3, the third matching death makes the count 3 and completes the
                // task.
                if (CurrentEnemyCount < TargetEnemyCount)
                {
                    CurrentEnemyCount += 1;
                    if (CurrentEnemyCount >= TargetEnemyCount)
                    {
                        CompleteTask();
                    }
                }
                // The event is raised after any completion, so listeners see the final count and
                // the completed state together.
                if (ProgressChanged != null)
                {
                    ProgressChanged(this);
                }
            }
        }

        public override string ToString()
        {
            return Localization.Get("quest_verb_kill") + " " + CurrentEnemyCount + "/" + TargetEnemyCount + " " +
                   Localization.Get(AnimalLocalization[TargetEnemyType]);
        }

        public override void Clear()
        {
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnLifeFormDeath, this);
        }
    }
}
