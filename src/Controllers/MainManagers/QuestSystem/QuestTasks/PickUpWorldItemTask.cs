/*
 * Completes the first time the player picks up a world item whose name matches the target item's
 * first name, as reported by an OnPickupWorldItem message after StartTask subscribes. There is no
 * count: completion is the only state, so it is all that GetModel saves. CompleteTask unsubscribes
 * and raises ProgressChanged once.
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
    public class PickUpWorldItemTask : QuestTaskBase, ISubscriber
    {
        public PickUpWorldItemTask(string id, string targetItem)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.PickUpWorldItem;
            // The item is looked up in the pool once; messages are matched against its first name
            // entry.
            TargetItem = ItemBasePool.GetItem(targetItem);
        }

        public ItemBase TargetItem { get; protected set; }

        public override BaseSceneSaveModel GetModel()
        {
            var saveModel = new TaskSaveModel();
            saveModel.Id = TaskId;
            saveModel.IsComplete = IsTaskComplete;
            return saveModel;
        }

        public override void SetModel(BaseSceneSaveModel baseSaveModel)
        {
            var saveModel = baseSaveModel as TaskSaveModel;
            // A null model, or a model of another type, leaves the task's state unchanged.
            if (saveModel != null)
            {
                IsTaskComplete = saveModel.IsComplete;
            }
        }

        public override void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;
            EventBus.EventBus.Instance.Subscribe(Topic.OnPickupWorldItem, this);
        }

        public override void CompleteTask()
        {
            // The guard keeps a second matching pickup from notifying again.
            if (!IsTaskComplete)
            {
                IsTaskComplete = true;
                EventBus.EventBus.Instance.Unsubscribe(Topic.OnPickupWorldItem, this);
                if (ProgressChanged != null)
                {
                    ProgressChanged(this);
                }
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.OnPickupWorldItem)
            {
                var myMessage = baseMessage as PickupWorldItemMessage;
                // A single matching pickup is enough; no amount is read from the message.
                if (myMessage != null && myMessage.ItemName == TargetItem.Names[0])
                {
                    CompleteTask();
                }
            }
        }

        public override string ToString()
        {
            // Shows no count, since one pickup finishes the task.
            return Localization.Get("quest_verb_pick_up") + " " + Localization.Get(TargetItem.LocalizedName);
        }

        public override void Clear()
        {
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnPickupWorldItem, this);
        }
    }
}
