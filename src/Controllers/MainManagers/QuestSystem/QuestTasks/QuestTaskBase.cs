/*
 * Abstract base for quest tasks that holds the state every task shares (id, type, title,
 * description, completion and tracking flags, reward, progress callback) and gives empty virtual
 * hooks that subclasses override. The intended call order is StartTask first, which stores the
 * game manager that later hooks read, then ManualUpdate each frame, then CompleteTask or Clear.
 */
namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks
{
    using System;
    using Controllers.Characters.PlayerControllers;
    using Controllers.Data.RewardSystem;
    using Interfaces;
    using Models.SaveModels;
    using Models.SaveModels.NewSaveSystem;

    public abstract class QuestTaskBase : BaseSaveObject, ICanGiveReward, IQuestTask
    {
        #region Implementation of IQuestTask

        public string TaskId { get; set; }

        public GameManager GameManager { get; set; }
        public QuestTaskExecutionOrder ExecutionOrder { get; set; }
        public QuestTasksTypes TaskType { get; set; }
        public bool IsKeyObjective { get; set; }
        public bool IsTaskComplete { get; set; }
        public string TaskTitle { get; set; }
        public string Description { get; set; }
        public bool IsBonus { get; set; }
        public bool IsTrackingNow { get; set; }
        public IReward Reward { get; set; }
        public Action<IQuestTask> ProgressChanged { get; set; }

        /// <summary>
        /// Only records the manager; overrides that skip this call must assign GameManager
        /// themselves, as several tutorial tasks do.
        /// </summary>
        public virtual void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;
        }

        public virtual void CompleteTask()
        {
        }

        public virtual void ManualUpdate()
        {
        }

        /// <summary>
        /// Returns the stored Reward as is, or null if none was assigned.
        /// </summary>
        public virtual IReward GiveReward()
        {
            return Reward;
        }

        public virtual void Clear()
        {
        }

        #endregion
    }
}
