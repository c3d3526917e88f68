/*
 * Counts looted items from OnLootItem messages whose item name matches the target's first name,
 * adding each message's Amount until TargetCount is reached. StartTask subscribes, and completion
 * unsubscribes, once. ProgressChanged follows every matching message while the task is incomplete.
 * The count is saved only while the task is incomplete and is restored by SetModel. Clear
 * unsubscribes without completing the task.
 */
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces;
using static Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks
{
    public class LootItemTask : QuestTaskBase, ISubscriber
    {
        public LootItemTask(string id, string targetItem, int targetCount)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.LootItem;
            TargetItem = ItemBasePool.GetItem(targetItem);
            TargetCount = targetCount;
        }

        public int CurrentCount { get; private set; }

        public int TargetCount { get; private set; }

        public ItemBase TargetItem { get; private set; }

        public override void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;
            EventBus.EventBus.Instance.Subscribe(Topic.OnLootItem, this);
        }

        public override BaseSceneSaveModel GetModel()
        {
            var saveModel = new TaskSaveModel();
            saveModel.Id = TaskId;
            saveModel.IsComplete = IsTaskComplete;
            // A finished task saves only its IsComplete flag, not the count.
            if (!IsTaskComplete)
            {
                saveModel.CurrentValue = CurrentCount;
            }
            return saveModel;
        }

        public override void SetModel(BaseSceneSaveModel baseSaveModel)
        {
            var saveModel = baseSaveModel as TaskSaveModel;
            // A null model, or a model of another type, leaves the task's state as it was.
            if (saveModel != null)
            {
                IsTaskComplete = saveModel.IsComplete;
                CurrentCount = saveModel.CurrentValue;
            }
        }

        public override void CompleteTask()
        {
            // The guard keeps the unsubscribe from repeating if completion is requested again.
            if (!IsTaskComplete)
            {
                IsTaskComplete = true;
                EventBus.EventBus.Instance.Unsubscribe(Topic.OnLootItem, this);
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // The topic isn't checked: any LootItemMessage delivered here counts, and other
            // message types fail the cast.
            var myMessage = baseMessage as LootItemMessage;
            if (myMessage != null && myMessage.ItemName == TargetItem.Names[0])
            {
                UpdateProgress(myMessage.Amount);
            }
        }

        protected void UpdateProgress(int countToAdd)
        {
            if (!IsTaskComplete)
            {
                // For example, at 4 of 5, a loot of 3 makes the count 7 and completes the task.
                // Once the count is at or past the target, nothing more is added.
                if (CurrentCount < TargetCount)
                {
                    CurrentCount += countToAdd;
                    if (CurrentCount >= TargetCount)
                    {
                        CompleteTask();
                    }
                }
                // The event is raised after completion too, so the completing loot is reported
                // with the final count.
                if (ProgressChanged != null)
                {
                    ProgressChanged(this);
                }
            }
        }

        public override string ToString()
        {
            return Localization.Get("quest_verb_find") + " " + CurrentCount + "/" + TargetCount + " " +
                   Localization.Get(TargetItem.LocalizedName);
        }

        public override void Clear()
        {
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnLootItem, this);
        }
    }
}
