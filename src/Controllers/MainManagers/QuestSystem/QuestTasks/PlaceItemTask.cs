/*
 * Counts placements of an item. After StartTask subscribes to OnPlaceItem, each PlaceItemMessage
 * naming the target's first name adds one. Reaching TargetCount completes the task and
 * unsubscribes. ProgressChanged is raised after every matching placement while the task is
 * incomplete, including the placement that completes it. The count is saved while the task is
 * incomplete and is restored by SetModel. Clear drops the subscription without completing the
 * task.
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
    public class PlaceItemTask : QuestTaskBase, ISubscriber
    {
        public PlaceItemTask(string id, string item, int targetCount)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.PlaceItem;
            TargetItem = ItemBasePool.GetItem(item);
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
            // The count is saved only while the task is incomplete; completion alone marks a
            // finished task.
            if (!IsTaskComplete)
            {
                saveModel.CurrentValue = CurrentCount;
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
                CurrentCount = saveModel.CurrentValue;
            }
        }

        public override void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;
            EventBus.EventBus.Instance.Subscribe(Topic.OnPlaceItem, this);
        }

        public override void CompleteTask()
        {
            // The guard makes completion and its unsubscribe happen once.
            if (!IsTaskComplete)
            {
                IsTaskComplete = true;
                EventBus.EventBus.Instance.Unsubscribe(Topic.OnPlaceItem, this);
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // The topic isn't checked: any PlaceItemMessage for the target item counts, and other
            // message types fail the cast.
            var myMessage = baseMessage as PlaceItemMessage;
            if (myMessage != null && myMessage.ItemName == TargetItem.Names[0])
            {
                UpdateProgress(myMessage);
            }
        }

        protected void UpdateProgress(PlaceItemMessage myMessage)
        {
            // This repeats the name check from ReceiveMessage, so direct calls from a subclass are
            // filtered too.
            if (!IsTaskComplete && myMessage.ItemName == TargetItem.Names[0])
            {
                if (CurrentCount < TargetCount)
                {
                    // Each message counts as one placement. For example, with a target of 2, the
                    // second placement completes the task.
                    CurrentCount += 1;
                    if (CurrentCount >= TargetCount)
                    {
                        CompleteTask();
                    }
                }
                // The event is raised after completion as well, so the completing placement is
                // reported with the final count.
                if (ProgressChanged != null)
                {
                    ProgressChanged(this);
                }
            }
        }

        public override string ToString()
        {
            return Localization.Get("quest_verb_install") + " " + CurrentCount + "/" + TargetCount + " " +
                   Localization.Get(TargetItem.LocalizedName);
        }

        public override void Clear()
        {
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnPlaceItem, this);
        }
    }
}
