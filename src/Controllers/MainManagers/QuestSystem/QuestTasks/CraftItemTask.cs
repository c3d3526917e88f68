/*
 * Tracks a crafting objective. After StartTask subscribes to OnCraftItemFinished, each finished
 * craft whose item name matches the target item's first name adds its amount to CurrentCount until
 * the count reaches TargetCount. Completion then unsubscribes. ProgressChanged is raised after
 * every matching message while the task is incomplete, including the message that completes it.
 * GetModel and SetModel carry the completion flag across saves, plus the count while the task is
 * incomplete. Clear drops the subscription without completing the task.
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
    public class CraftItemTask : QuestTaskBase, ISubscriber
    {
        /// <summary>
        /// The item is looked up in the pool by name once, here. Later matching compares each
        /// message's item name against this item's first name entry.
        /// </summary>
        public CraftItemTask(string id, string targetItem, int targetCount)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.CraftItem;
            TargetItem = ItemBasePool.GetItem(targetItem);
            TargetCount = targetCount;
        }

        public int CurrentCount { get; private set; }

        public ItemBase TargetItem { get; private set; }

        public int TargetCount { get; private set; }

        public override BaseSceneSaveModel GetModel()
        {
            var saveModel = new TaskSaveModel();
            saveModel.Id = TaskId;
            saveModel.IsComplete = IsTaskComplete;
            // The count is written only while the task is incomplete; a finished task is restored
            // from its IsComplete flag alone.
            if (!IsTaskComplete)
            {
                saveModel.CurrentValue = CurrentCount;
            }
            return saveModel;
        }

        public override void SetModel(BaseSceneSaveModel baseSaveModel)
        {
            // A null model, or a model of another type, leaves the task's state as it was.
            var saveModel = baseSaveModel as TaskSaveModel;
            if (saveModel != null)
            {
                IsTaskComplete = saveModel.IsComplete;
                CurrentCount = saveModel.CurrentValue;
            }
        }

        public override void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;
            EventBus.EventBus.Instance.Subscribe(Topic.OnCraftItemFinished, this);
        }

        public override void CompleteTask()
        {
            // The guard lets completion happen once, so the unsubscribe isn't repeated if this is
            // called again.
            if (!IsTaskComplete)
            {
                IsTaskComplete = true;
                EventBus.EventBus.Instance.Unsubscribe(Topic.OnCraftItemFinished, this);
            }
        }

        public virtual void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.OnCraftItemFinished)
            {
                var myMessage = baseMessage as CraftItemMessage;
                UpdateProgress(myMessage);
            }
        }

        protected void UpdateProgress(CraftItemMessage craftItemMessage)
        {
            if (!IsTaskComplete && craftItemMessage.ItemName == TargetItem.Names[0])
            {
                // Amounts may overshoot. At 3 of 5, crafting 4 makes the count 7 and completes the
                // task, and ToString then shows 7/5. Once the count is at or past the target,
                // nothing more is added.
                if (CurrentCount < TargetCount)
                {
                    CurrentCount += craftItemMessage.Amount;
                    if (CurrentCount >= TargetCount)
                    {
                        CompleteTask();
                    }
                }
                // This runs after any CompleteTask call, so listeners see both the new count and
                // the completed state in one notification.
                if (ProgressChanged != null)
                {
                    ProgressChanged(this);
                }
            }
        }

        public override string ToString()
        {
            return Localization.Get("quest_verb_craft") + " " + CurrentCount + "/" + TargetCount + " " +
                   Localization.Get(TargetItem.LocalizedName);
        }

        public override void Clear()
        {
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnCraftItemFinished, this);
        }
    }
}
