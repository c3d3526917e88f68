/*
 * Defines a quest task, which inherits the reward contract, along with the task kinds and whether
 * tasks run step by step or in parallel. Each task carries an id, a title and a description, plus
 * flags for key objective, bonus, completion and tracking. StartTask receives a GameManager, which
 * the interface also exposes as a settable property.
 */
using System;
using Assets.Scripts.Controllers.Data.RewardSystem;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces
{
    public interface IQuestTask : ICanGiveReward
    {
        string TaskId { get; set; }
        GameManager GameManager { get; set; }
        QuestTaskExecutionOrder ExecutionOrder { get; set; }
        QuestTasksTypes TaskType { get; set; }
        bool IsKeyObjective { get; set; }
        bool IsTaskComplete { get; set; }
        string TaskTitle { get; set; }
        string Description { get; set; }
        bool IsBonus { get; set; }
        /// <summary>
        /// Receives the task itself as its argument, so one handler can serve several tasks.
        /// </summary>
        Action<IQuestTask> ProgressChanged { get; set; }
        void StartTask(GameManager gameManager);
        void CompleteTask();
        bool IsTrackingNow { get; set; }
        void ManualUpdate();
    }

    /// <summary>
    /// Tutorial variants sit beside their plain kinds; values follow declaration order from zero.
    /// </summary>
    public enum QuestTasksTypes
    {
        GatherOrBuyItem,
        GatherOrBuyItemTutorial,
        LootItem,
        Location,
        MovingTutorial,
        LookAroundTutorial,
        PickUpWorldItem,
        UseItemFromQuickSlot,
        UseWaterTutorial,
        PickUpCannedFoodFishTutorial,
        OpenInvetoryTutorialTask,
        KillEnemy,
        CraftItem,
        CraftItemTutorial,
        PlaceItem,
        PlaceItemTutorial,
        ConvertItem,
        ConvertItemTutorial,
        OpenLootBoxTutorial,
        HaveItem,
        InteractWithItem,
        OpenCampfireTutorial,
        KillEnemyTutorial,
        HaveItemTutorial,
        LootItemMeatTutorial,
        QuestTask
    }

    public enum QuestTaskExecutionOrder 
    { 
        StepByStep,
        Parallel 
    }
}
