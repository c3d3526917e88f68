/*
 * Runs a quest as a task that owns a set of child tasks and reports when all of them are done, so
 * a quest can itself be held as a task elsewhere. StartQuest starts every unfinished parallel task
 * at once and queues the rest. Each queued task is dequeued only when StartQuest runs or when the
 * previous step-by-step task reports completion through OnTaskProgressChanged. Once every child is
 * marked complete, CompleteQuest sets the status, raises OnComplete and then the quest's own
 * ProgressChanged. SetModel must run after the tasks are added and before StartQuest, which skips
 * tasks already marked complete.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem
{
    public class Quest : QuestTaskBase
    {
        public QuestInfo QuestInfo;
        public QuestId QuestId;
        /// <summary>
        /// Listener events: OnStart fires before any child starts, OnTaskStarted after each child's
        /// StartTask, OnProgressUpdate on every child progress report, and OnComplete when the
        /// quest succeeds. SkipQuest(true) clears all four.
        /// </summary>
        public System.Action<Quest> OnStart;
        public System.Action<Quest, bool> OnComplete;
        public System.Action<Quest, IQuestTask> OnProgressUpdate;
        public System.Action<Quest, IQuestTask> OnTaskStarted;
        private GameManager _gameManager;
        /// <summary>
        /// Child tasks keyed by TaskId. GetModel, SetModel and StartQuest walk it in enumeration
        /// order, and a task counts as done only through its IsTaskComplete flag.
        /// </summary>
        private Dictionary<string, QuestTaskBase> _tasks = new Dictionary<string, QuestTaskBase>();
        /// <summary>
        /// Holds the non-parallel tasks waiting to start. StartQuest fills it and
        /// TryStartNextTaskFromQueue takes them out one at a time.
        /// </summary>
        private Queue<IQuestTask> _tasksQueue = new Queue<IQuestTask>();
        public Quest(QuestId questId, QuestInfo info, GameManager gameManager)
        {
            this.QuestId = questId;
            this.QuestInfo = info;
            // The quest's own task id is its quest id, so it can be held and saved like any other
            // task.
            TaskId = questId.Id;
            TaskType = QuestTasksTypes.QuestTask;
            this._gameManager = gameManager;
        }

        /// <summary>
        /// The constructor does not set this, so a new quest starts as NotReached, the first enum
        /// member.
        /// </summary>
        public QuestStatus Status { get; protected set; }
        public bool HaveParallelTasks { get; protected set; }
        /// <summary>
        /// Set when a task is dequeued, before any start delay, and left set after that task
        /// completes until the next one is dequeued. QuestManager.Update drives its ManualUpdate.
        /// </summary>
        public QuestTaskBase CurrentTaskFromQueue { get; set; }

        public override BaseSceneSaveModel GetModel()
        {
            var saveModel = new QuestSaveModel();
            saveModel.Id = QuestId.Id;
            saveModel.Status = Status;
            if (CurrentTaskFromQueue != null)
            {
                // Only the current queued task's state is saved, because SetModel rebuilds the
                // earlier queued tasks as complete. The cast yields null if the task's model is
                // not a TaskSaveModel.
                saveModel.LastTaskFromQueueSaveModel = CurrentTaskFromQueue.GetModel() as TaskSaveModel;
            }

            if (HaveParallelTasks)
            {
                saveModel.ParallelTasksSaveModels = new List<BaseSceneSaveModel>();
                foreach (var task in _tasks)
                {
                    if (task.Value.ExecutionOrder == QuestTaskExecutionOrder.Parallel)
                        saveModel.ParallelTasksSaveModels.Add(task.Value.GetModel());
                }
            }
            return saveModel;
        }

        public override void SetModel(BaseSceneSaveModel baseSaveModel)
        {
            // A null model or a model of another type leaves the quest unchanged.
            var saveModel = baseSaveModel as QuestSaveModel;
            if (saveModel != null)
                if (_tasks != null)
                {
                    Status = saveModel.Status;
                    if (saveModel.LastTaskFromQueueSaveModel != null)
                    {
                        // Each task enumerated before the saved current one is marked complete,
                        // that task takes its saved state, and later tasks are untouched. With
                        // tasks enumerated as step 1, step 2, step 3 and step 2 saved, step 1
                        // becomes complete and step 2 restores its count. If no key matches, every
                        // task is marked complete.
                        foreach (var task in _tasks)
                        {
                            if (task.Key == saveModel.LastTaskFromQueueSaveModel.Id)
                            {
                                task.Value.SetModel(saveModel.LastTaskFromQueueSaveModel);
                                break;
                            }
                            else
                            {
                                task.Value.IsTaskComplete = true;
                            }
                        }
                    }


                    if (saveModel.ParallelTasksSaveModels != null && saveModel.ParallelTasksSaveModels.Count > 0)
                        foreach (var parallelTask in saveModel.ParallelTasksSaveModels)
                        {
                            QuestTaskBase foundTask;
                            // A saved parallel task whose id is not in _tasks is skipped.
                            if (_tasks.TryGetValue((parallelTask as TaskSaveModel).Id, out foundTask))
                            {
                                foundTask.SetModel(parallelTask);
                            }
                        }
                }
        }


        /// <summary>
        /// Tasks of these types start at once instead of after the two-second wait in
        /// StartTaskWithDelay.
        /// </summary>
        public static List<QuestTasksTypes> IgnoreDelayList = new List<QuestTasksTypes>
        {
            QuestTasksTypes.PickUpCannedFoodFishTutorial,
            QuestTasksTypes.ConvertItemTutorial,
            QuestTasksTypes.PickUpCannedFoodFishTutorial
        };

        public void StartQuest()
        {
            if (OnStart != null)
                OnStart(this);
            foreach (var taskItem in _tasks)
            {
                // Tasks already marked complete, for example by SetModel, are neither started nor
                // queued.
                if (!taskItem.Value.IsTaskComplete)
                {
                    if (taskItem.Value.ExecutionOrder == QuestTaskExecutionOrder.Parallel)
                    {
                        StartTask(taskItem.Value);
                    }
                    else
                    {
                        _tasksQueue.Enqueue(taskItem.Value);
                    }
                }
            }

            // Only the first queued task is started here. If nothing is queued, this returns false
            // and the quest simply moves to InProgress.
            TryStartNextTaskFromQueue();
            SetStatus(QuestStatus.InProgress);
        }


        public void SetStatus(QuestStatus newStatus)
        {
            Status = newStatus;
        }

        public void AddTask(QuestTaskBase newTask)
        {
            // A duplicate id is logged but not rejected, and the later task replaces the earlier
            // one.
            if (_tasks.ContainsKey(newTask.TaskId))
            {
                Debug.LogError("quest " + QuestInfo.Title + " already have task with id=" + newTask.TaskId);
            }

            // HaveParallelTasks only ever turns on. GetModel uses it to decide whether to write
            // parallel task models.
            if (!HaveParallelTasks && newTask.ExecutionOrder == QuestTaskExecutionOrder.Parallel)
            {
                HaveParallelTasks = true;
            }

            _tasks[newTask.TaskId] = newTask;
        }

        public Dictionary<string, QuestTaskBase> GetTasks()
        {
            // Returns the live dictionary itself. QuestManager.Clear uses it to detach and clear
            // each task.
            return _tasks;
        }

        public override void StartTask(GameManager gameManager)
        {
            // Lets a quest held as a task be started through the task interface. The argument is
            // ignored and the game manager given to the constructor is used instead.
            StartQuest();
        }

        public override void CompleteTask()
        {
            // Raising ProgressChanged lets whatever holds this quest as a task see that it is
            // done.
            IsTaskComplete = true;
            if (ProgressChanged != null)
            {
                ProgressChanged(this);
            }
        }

        /// <summary>
        /// Also true for an empty task set.
        /// </summary>
        protected bool CheckQuestProgress()
        {
            foreach (var task in _tasks)
            {
                if (!task.Value.IsTaskComplete)
                {
                    return false;
                }
            }

            return true;
        }

        protected void OnTaskProgressChanged(IQuestTask task)
        {
            if (OnProgressUpdate != null)
            {
                OnProgressUpdate(this, task);
            }

            if (task.IsTaskComplete)
            {
                // The handler is detached first, so a task that reports again after completing
                // does not advance the queue a second time.
                task.ProgressChanged -= OnTaskProgressChanged;
                // Because of the &&, only a step-by-step task advances the queue. Either way
                // TryCompleteQuest runs, and it completes the quest only once every task is marked
                // complete, so a step that starts the next one leaves the quest open.
                if (task.ExecutionOrder == QuestTaskExecutionOrder.StepByStep && !TryStartNextTaskFromQueue())
                {
                    TryCompleteQuest();
                }
                else
                {
                    TryCompleteQuest();
                }
            }
        }

        protected void TryCompleteQuest()
        {
            if (CheckQuestProgress())
            {
                CompleteQuest(true);
            }
        }


        public void SkipQuest(bool withoutEvents = false)
        {
            if (withoutEvents)
            {
                // With the delegates cleared, the skip reaches no listeners. QuestManager relies
                // on this when there is no save to load.
                OnComplete = null;
                OnProgressUpdate = null;
                OnStart = null;
                OnTaskStarted = null;
            }

            foreach (var task in _tasks)
            {
                // When there is a current queued task it alone is left open and is completed
                // below, so it can release what it holds.
                if (CurrentTaskFromQueue != null && CurrentTaskFromQueue.TaskId != task.Value.TaskId)
                {
                    // If no task has been dequeued yet, the condition is false for every entry, so
                    // nothing is marked complete here.
                    task.Value.IsTaskComplete = true;
                }
            }

            if (CurrentTaskFromQueue != null)
            {
                _tasksQueue.Clear();
                // A task still waiting for its delayed start is never started.
                _gameManager.QuestManager.StopAllCoroutines();
                // Tasks such as ConvertItemTask set GameManager in StartTask, so this completes
                // only a queued task that actually started.
                if (CurrentTaskFromQueue.GameManager != null)
                {
                    CurrentTaskFromQueue.CompleteTask();
                }
            }

            // Several tasks raise no progress event from CompleteTask, so the quest is completed
            // here unless that event already did it.
            if (Status != QuestStatus.Succes)
            {
                CompleteQuest(true);
            }
        }

        protected void CompleteQuest(bool withBonus)
        {
            // The status is set before OnComplete and ProgressChanged fire, so listeners and the
            // check in SkipQuest already see Succes.
            SetStatus(QuestStatus.Succes);

            if (OnComplete != null)
            {
                OnComplete(this, withBonus);
            }

            CompleteTask();
        }

        protected bool TryStartNextTaskFromQueue()
        {
            if (_tasksQueue.Count > 0)
            {
                // A queued item that is not a QuestTaskBase is consumed and makes this return
                // false without trying the next one.
                var newTask = _tasksQueue.Dequeue() as QuestTaskBase;

                if (newTask != null)
                {
                    CurrentTaskFromQueue = newTask;
                    if (IgnoreDelayList.Contains(CurrentTaskFromQueue.TaskType))
                    {
                        StartTask(CurrentTaskFromQueue);
                    }
                    else
                    {
                        // The coroutine runs on the QuestManager component, so
                        // QuestManager.StopAllCoroutines cancels a pending start.
                        _gameManager.QuestManager.StartCoroutine(StartTaskWithDelay(CurrentTaskFromQueue));
                    }

                    return true;
                }
            }

            return false;
        }

        protected IEnumerator StartTaskWithDelay(IQuestTask newTask)
        {
            yield return new WaitForSeconds(2.0f);
            StartTask(newTask);
        }

        protected void StartTask(IQuestTask task)
        {
            // The handler is attached before StartTask, so progress a task reports during its own
            // start is still seen.
            task.ProgressChanged += OnTaskProgressChanged;
            task.StartTask(_gameManager);
            if (OnTaskStarted != null)
            {
                OnTaskStarted(this, task);
            }
        }

        public override string ToString()
        {
            return QuestInfo.Title;
        }
    }

    public struct QuestId
    {
        public string Id;
        public int[] SuccessChainQuestIds;
        public int[] FailedChainQuestIds;
    }
    public struct QuestInfo
    {
        public string Title;
        public string Description;
        public string Hint;
    }

    public enum QuestStatus
    {
        NotReached,
        Locked,
        InProgress,
        Failed,
        Succes,
    }
}
