/*
 * Checks whether the player's bag holds at least the target count of an item. StartTask subscribes
 * to OnPlayerInventoryChanged and checks the bag straight away, and each later inventory message
 * rechecks the inventory it carries. The amount is read fresh on each check rather than
 * accumulated, so items removed before completion simply lower the next reading. Once complete,
 * the task unsubscribes and ignores the bag, even if the items later leave it.
 */
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces;
using static Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks
{
    /// <summary>
    /// Objective met when the bag holds at least the target count; only completion is saved, the
    /// count is checked again from the inventory at start.
    /// </summary>
    public class HaveItemTask : QuestTaskBase, ISubscriber
    {
        public HaveItemTask(string id, string targetItemName, int targetCount)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.HaveItem;
            // The item is looked up in the pool once; inventory lookups use its first name entry.
            TargetItem = ItemBasePool.GetItem(targetItemName);
            TargetCount = targetCount;
        }

        public ItemBase TargetItem { get; private set; }

        public int TargetCount { get; private set; }

        public override BaseSceneSaveModel GetModel()
        {
            var saveModel = new TaskSaveModel();
            saveModel.Id = TaskId;
            // No count is stored, because progress is always re-read from the inventory.
            saveModel.IsComplete = IsTaskComplete;
            return saveModel;
        }

        public override void SetModel(BaseSceneSaveModel baseSaveModel)
        {
            var saveModel = baseSaveModel as TaskSaveModel;
            if (saveModel != null)
            {
                IsTaskComplete = saveModel.IsComplete;
            }
        }

        public override void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;
            EventBus.EventBus.Instance.Subscribe(Topic.OnPlayerInventoryChanged, this);
            // Checking at once completes the task when the bag already holds enough at start,
            // without waiting for an inventory change.
            UpdateProgress(GameManager.LevelManager.Player.InventoryController.PlayerInventory.BagInventory);
        }

        public override void CompleteTask()
        {
            // There is no guard here; UpdateProgress calls this only while the task is incomplete.
            IsTaskComplete = true;
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnPlayerInventoryChanged, this);
        }

        public void UpdateProgress(Inventory inventory)
        {
            if (!IsTaskComplete)
            {
                // For example, with a target of 3, holding 3 in the bag passes the check, while
                // holding 2 waits for the next inventory message.
                if (inventory.GetAmountResourceByName(TargetItem.Names[0]) >= TargetCount)
                {
                    CompleteTask();
                }
                // The event is raised on every check while the task is incomplete, including the
                // check that completes it.
                if (ProgressChanged != null)
                {
                    ProgressChanged(this);
                }
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // The topic isn't checked: any PlayerInventoryChangedMessage delivered here triggers a
            // recheck, and other message types fail the cast.
            var myMessage = baseMessage as PlayerInventoryChangedMessage;
            if (myMessage != null)
            {
                UpdateProgress(myMessage.PlayerInventory);
            }
        }

        public override string ToString()
        {
            // Only the target count is shown, since no current count is kept.
            return Localization.Get("quest_verb_have_in_bag") + " " + TargetCount + " " +
                   Localization.Get(TargetItem.LocalizedName);
        }

        public override void Clear()
        {
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnPlayerInventoryChanged, this);
        }
    }
}
