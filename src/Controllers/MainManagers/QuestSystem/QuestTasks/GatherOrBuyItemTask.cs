/*
 * Tracks an objective to obtain a quantity of one item through OnGatherOrBuyItem messages. Each
 * message's Count is added when its item name matches the target's first name. Unlike the other
 * counted tasks here, ProgressChanged is raised from CompleteTask on completion, and also from
 * SetModel after loading. UpdateProgress is public, so other code can add progress directly
 * without sending a message. The saved state is the completion flag, plus the count while the task
 * is incomplete.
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
    public class GatherOrBuyItemTask : QuestTaskBase, ISubscriber
    {
        public GatherOrBuyItemTask(string id, string targetItem, int targetCount)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.GatherOrBuyItem;
            TargetItem = ItemBasePool.GetItem(targetItem);
            TargetCount = targetCount;
        }

        public ItemBase TargetItem { get; private set; }
        public int TargetCount { get; private set; }
        public int CurrentCount { get; private set; }

        public override BaseSceneSaveModel GetModel()
        {
            var saveModel = new TaskSaveModel();
            saveModel.Id = TaskId;
            saveModel.IsComplete = IsTaskComplete;
            // The count is saved only while the task is incomplete; a finished task relies on
            // IsComplete alone.
            if (!IsTaskComplete)
            {
                saveModel.CurrentValue = CurrentCount;
            }
            return saveModel;
        }

        public override void SetModel(BaseSceneSaveModel baseSaveModel)
        {
            // A null model, or a model of another type, changes nothing and raises no
            // notification.
            var saveModel = baseSaveModel as TaskSaveModel;
            if (saveModel != null)
            {
                IsTaskComplete = saveModel.IsComplete;
                CurrentCount = saveModel.CurrentValue;
                // The event is raised on load as well, so listeners show the restored count and
                // completion without waiting for the next message.
                if (ProgressChanged != null)
                {
                    ProgressChanged(this);
                }
            }
        }

        public override void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;
            EventBus.EventBus.Instance.Subscribe(Topic.OnGatherOrBuyItem, this);
        }

        public override void CompleteTask()
        {
            // The guard makes completion, its unsubscribe and its notification happen only once.
            if (!IsTaskComplete)
            {
                IsTaskComplete = true;
                EventBus.EventBus.Instance.Unsubscribe(Topic.OnGatherOrBuyItem, this);
                // Completion raises ProgressChanged here, so UpdateProgress does not raise it again.
                if (ProgressChanged != null)
                {
                    ProgressChanged(this);
                }
            }
        }

        /// <summary>
        /// Adds countToAdd while the task is incomplete. For example, at 8 of 10, adding 5 gives
        /// 13, completes the task and returns, so the only notification comes from CompleteTask.
        /// </summary>
        public void UpdateProgress(int countToAdd)
        {
            if (!IsTaskComplete)
            {
                if (CurrentCount < TargetCount)
                {
                    CurrentCount += countToAdd;
                    if (CurrentCount >= TargetCount)
                    {
                        CompleteTask();
                        return;
                    }
                }
                // Reached when the count is still short of the target. It is also reached when the
                // count is already at or past the target without the completion flag set, in which
                // case nothing is added and only the notification goes out.
                if (ProgressChanged != null)
                {
                    ProgressChanged(this);
                }
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.OnGatherOrBuyItem)
            {
                var myMessage = baseMessage as GatherItemMessage;
                // Messages of another type under this topic, and messages for other items, are
                // ignored.
                if (myMessage != null && myMessage.ItemName == TargetItem.Names[0])
                {
                    UpdateProgress(myMessage.Count);
                }
            }
        }

        public override string ToString()
        {
            return Localization.Get("quest_verb_mine") + " " + CurrentCount + "/" + TargetCount + " " +
                   Localization.Get(TargetItem.LocalizedName);
        }

        public override void Clear()
        {
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnGatherOrBuyItem, this);
        }
    }
}
