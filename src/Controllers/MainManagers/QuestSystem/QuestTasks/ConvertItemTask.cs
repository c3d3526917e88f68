/*
 * A quest task that completes the first time the event bus reports a conversion started on the
 * target device for the target item. StartTask subscribes to OnConvertItemStarted. ReceiveMessage
 * matches messages by device and by the item's first name and passes a match to UpdateProgress.
 * UpdateProgress marks the task complete, unsubscribes and then raises ProgressChanged. GetModel
 * and SetModel save and restore the completion flag and the count, and Clear unsubscribes without
 * changing state.
 */
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces;
using static Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks
{
    public class ConvertItemTask : QuestTaskBase, ISubscriber
    {
        public ConvertItemTask(string id, ConvertDevice targetConvertDevice, string targetItemName, int targetCount)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.ConvertItem;
            TargetConvertDevice = targetConvertDevice;
            // The item is looked up by name once, here. ReceiveMessage compares messages against
            // the first entry in its Names.
            TargetItem = ItemBasePool.GetItem(targetItemName);
            TargetCount = targetCount;
        }



        public ConvertDevice TargetConvertDevice { get; private set; }
        public ItemBase TargetItem { get; private set; }
        public int TargetCount { get; private set; }
        /// <summary>
        /// Apart from a value restored by SetModel, this is either 0 or TargetCount, since a single
        /// matching message sets it to the target.
        /// </summary>
        public int CurrentCount { get; private set; }

        public override BaseSceneSaveModel GetModel()
        {
            var saveModel = new TaskSaveModel();
            saveModel.Id = TaskId;
            saveModel.IsComplete = IsTaskComplete;
            // A completed task saves no count, which leaves CurrentValue at the model's default.
            if (!IsTaskComplete)
            {
                saveModel.CurrentValue = CurrentCount;
            }
            return saveModel;
        }

        public override void SetModel(BaseSceneSaveModel baseSaveModel)
        {
            var saveModel = baseSaveModel as TaskSaveModel;
            if (saveModel != null)
            {
                // Restoring IsTaskComplete lets Quest.StartQuest skip this task. Subscribing to
                // the bus happens only in StartTask.
                IsTaskComplete = saveModel.IsComplete;
                CurrentCount = saveModel.CurrentValue;
            }
        }

        public override void StartTask(GameManager gameManager)
        {
            // Storing the game manager marks the task as started, which Quest.SkipQuest checks
            // before completing it.
            GameManager = gameManager;
            EventBus.EventBus.Instance.Subscribe(Topic.OnConvertItemStarted, this);
        }

        public override void CompleteTask()
        {
            // The guard means only the first call unsubscribes. CompleteTask raises no
            // ProgressChanged itself; only UpdateProgress does.
            if (!IsTaskComplete)
            {
                IsTaskComplete = true;
                EventBus.EventBus.Instance.Unsubscribe(Topic.OnConvertItemStarted, this);
            }
        }

        public virtual void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.OnConvertItemStarted)
            {
                var convertItemMessage = baseMessage as ConvertItemMessage;
                if (convertItemMessage != null)
                    if (convertItemMessage.Device == TargetConvertDevice &&
                        convertItemMessage.ItemName == TargetItem.Names[0])
                    {
                        UpdateProgress(convertItemMessage);
                    }
            }
        }

        protected void UpdateProgress(ConvertItemMessage convertItemMessage)
        {
            if (!IsTaskComplete)
            {
                // One matching message completes the task, so the count shows the target reached.
                CurrentCount = TargetCount;
                // Completing before raising ProgressChanged means the quest's handler sees
                // IsTaskComplete as true and moves on to the next step.
                CompleteTask();
                if (ProgressChanged != null)
                {
                    ProgressChanged(this);
                }
            }
        }

        public override string ToString()
        {

            // Reads as the localized verb, the count as current/target, the item's localized name,
            // the localized quest_in text and the device enum name.
            return string.Format("{0} {1}/{2} {3} {4} {5}", Localization.Get("quest_verb_get"), CurrentCount, TargetCount, Localization.Get(TargetItem.LocalizedName), Localization.Get("quest_in"), TargetConvertDevice.ToString());
        }

        public override void Clear()
        {
            // Unsubscribes even if the task never started or has already completed.
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnConvertItemStarted, this);
        }
    }
}
