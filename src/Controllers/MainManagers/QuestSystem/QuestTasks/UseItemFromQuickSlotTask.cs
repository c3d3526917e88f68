/*
 * A quest task that completes when a specific item is used from a quick slot. The constructor
 * resolves the item from the pool, StartTask subscribes to the quick-slot use topic, and
 * ReceiveMessage completes the task on a name match. Completion unsubscribes and raises
 * ProgressChanged once.
 */
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks
{
    using static Assets.Scripts.Models.FactoryManager;
    public class UseItemFromQuickSlotTask : QuestTaskBase, ISubscriber
    {
        public ItemBase TargetItem { get; private set; }

        public UseItemFromQuickSlotTask(string id, string itemName)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.UseItemFromQuickSlot;
            // The item is looked up once at construction; ReceiveMessage and ToString read it
            // later.
            TargetItem = ItemBasePool.GetItem(itemName);
        }

        public override BaseSceneSaveModel GetModel()
        {
            return new TaskSaveModel
            {
                Id = TaskId,
                IsComplete = IsTaskComplete
            };
        }

        public override void SetModel(BaseSceneSaveModel baseSaveModel)
        {
            var model = baseSaveModel as TaskSaveModel;
            if (model != null)
            {
                // Only the completion flag is restored from the save model.
                IsTaskComplete = model.IsComplete;
            }
        }

        public override void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;
            EventBus.EventBus.Instance.Subscribe(Topic.OnUseItemFromQuickSlot, this);
        }

        public override void CompleteTask()
        {
            // A second call does nothing, so ProgressChanged is raised at most once.
            if (IsTaskComplete == false)
            {
                IsTaskComplete = true;
                EventBus.EventBus.Instance.Unsubscribe(Topic.OnUseItemFromQuickSlot, this);
                if (ProgressChanged != null) ProgressChanged(this);
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            var message = baseMessage as UseItemFromQuickSlotMessage;
            if(message == null)return;
            // Only the item's first name counts, compared exactly; a message carrying an item's
            // second name does not complete the task.
            if (message.ItemName == TargetItem.Names[0])
            {
                CompleteTask();
            }
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", Localization.Get("quest_verb_use"), Localization.Get(TargetItem.LocalizedName),Localization.Get("quest_from_quickpanel"));
        }

        public override void Clear()
        {
            // Unsubscribes without marking the task complete.
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnUseItemFromQuickSlot, this);
        }
    }
}
