/*
 * Builds, runs, saves and tears down the single tutorial quest and ties its events to the tutorial
 * UI. The calls depend on each other in this order: Initialize, CreateTutorialQuest, SetModel when
 * loading, then StartTutorialQuest. CreateTutorialQuest and StartTutorialQuest read the game
 * manager stored by Initialize, and SetModel and StartTutorialQuest use TutorialQuest without a
 * null check. While the quest is in progress, Update calls ManualUpdate on its current queued task
 * each frame. Quest events open the tutorial panel, mark task starts and completions on it, and
 * log completions to analytics. On success they close the panel and show a countdown dialog. Clear
 * detaches everything and drops the quest.
 */
using Assets.Scripts.UI.GameUi.QuestSystem.Tutorial;
using UnityEngine;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks;
using Assets.Scripts.UI.GameUi.QuestSystem.QuestDebug;
using System.Collections.Generic;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem
{
    public class QuestManager : BaseSceneObject
    {
        /// <summary>
        /// Set by the quest's OnStart handler. OnTutorialTaskStarted and UpdateTutorialPanel call
        /// it without a null check.
        /// </summary>
        public TutorialPanel TutorialPanel;
        public Quest TutorialQuest;
        /// <summary>
        /// Controls the green task-start log in OnTutorialTaskStarted.
        /// </summary>
        public bool DebugMode = true;

        private GameManager _gameManager;
        /// <summary>
        /// Stays false until Initialize, so Update does nothing before a game manager is stored.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Opened by StartTutorialQuest and hidden when the quest completes.
        /// </summary>
        private QuestHintPanel _hintPanel;

        public QuestManager()
        {
           
        }

        public override BaseSceneSaveModel GetModel()
        {
            var model = new QuestSystemSaveModel();
            // The list holds one entry, the tutorial quest's model, or no entry when there is no
            // tutorial quest.
            model.Quests = TutorialQuest != null ? new List<BaseSceneSaveModel>()
            {
                TutorialQuest.GetModel()
            } : new List<BaseSceneSaveModel>();
            return model;
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            // No saved data means the tutorial is skipped silently. SkipQuest(true) clears the
            // quest's events first, so no panel or countdown appears. TutorialQuest must already
            // exist.
            if (saveModel == null)
            {
                TutorialQuest.SkipQuest(true);
                return;
            }
            var questSystemSaveModel = saveModel as QuestSystemSaveModel;
            if (questSystemSaveModel != null && questSystemSaveModel.Quests.Count > 0)
            {
                // Only the first entry is read, matching the single-quest list written by
                // GetModel; an empty list (saved with no tutorial quest) leaves the quest as built.
                TutorialQuest.SetModel(questSystemSaveModel.Quests[0]);
            }
        }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _initialized = true;
        }

        void Update()
        {
            // ManualUpdate runs only after Initialize, while the tutorial is in progress, and
            // while its current queued task reports IsTrackingNow. A task still waiting out its
            // start delay is already CurrentTaskFromQueue, so IsTrackingNow alone decides whether
            // it is updated.
            if (_initialized)
                if (TutorialQuest != null)
                    if (TutorialQuest.Status == QuestStatus.InProgress)
                        if (TutorialQuest.CurrentTaskFromQueue != null)
                            if (TutorialQuest.CurrentTaskFromQueue.IsTrackingNow)
                            {
                                TutorialQuest.CurrentTaskFromQueue.ManualUpdate();
                            }
        }

        public void StartTutorialQuest()
        {
            DebugQuests();
            // A quest restored as Succes by SetModel is not started again, and no hint panel
            // opens.
            if (TutorialQuest.Status != QuestStatus.Succes)
            {
                TutorialQuest.StartQuest();
                _hintPanel = _gameManager.DisplayManager.ShowPanelView("QuestHintPanelView") as QuestHintPanel;
            }
              

        }

        // mock data для туториала.
        public void CreateTutorialQuest()
        {
            // Thirteen tasks, with ids step 1 to step 13, are added one after another under the
            // quest id tutorial.
            var newQuestId = new QuestId() { Id = "tutorial" };
            var quest = new Quest(newQuestId, new QuestInfo() { Title = "Tutorial" }, _gameManager);
            quest.AddTask(new LookAroundTutorialTask(
                "step 1", 45, 10)
            {
                TaskTitle = Localization.Get("ui_tutorial"),
                Description = Localization.Get("ui_tutorial-look-around")
            });
            quest.AddTask(new UseWaterTutorialFromQuickSlotTask(
                "step 2",
                "water_bottle")
            {
                Description = Localization.Get("ui_tutorial_use-water")
            });
            // The move target is fixed when the quest is built: 20 units ahead of the player along
            // its facing, to be reached within 3 units. A player at the origin facing +Z gets a
            // target at (0, 0, 20). The player must exist at this point.
            quest.AddTask(new MovingTutorialTask(
                "step 3",
                new QuestLocation()
                {
                    Position = _gameManager.LevelManager.Player.CachedTransform.position + _gameManager.LevelManager.Player.CachedTransform.forward * 20,
                    Radius = 3,
                    SceneName = "FarmIsland"
                })
            { Description = Localization.Get("ui_tutorial_moving") });
            quest.AddTask(new PickUpCannedFoodFishTutorialTask(
                  "step 4",
                  "canned_food_fish")
              {
                  Description = Localization.Get("ui_tutorial_pick-up-item")
              });
            quest.AddTask(new OpenInventoryTutorialTask(
                "step 5")
              {
                  Description = Localization.Get("ui_tutorial_open-inventory")
              }
              );
            quest.AddTask(new OpenLootBoxTutorialTask(
                "step 6"
                 )
            { Description = Localization.Get("ui_tutorial_open-lootbox")
            }
            );
            // Unlike step 3, this target is a fixed world point with a 150-unit radius.
            quest.AddTask(new LocationTask(
                "step 7",
                 new QuestLocation()
                    {
                         Name =  Localization.Get("ui_tutorial_location_rabbit-meadow"),
                         Position = new Vector3(407, 78, -261),
                         Radius = 150,
                         SceneName = "FarmIsland"
                     }
           ) {
                    Description = Localization.Get("ui_tutorial_find-rabbit-meadow") });
            quest.AddTask(new KillRabbitsTutorialTask
            ( "step 8",
                 World.Spawn.AnimalType.兔子,
                 1)
            {
                Description = Localization.Get("ui_tutorial_kill-rabbits")

            });
            quest.AddTask(new LootItemMeatTutorialTask(
                "step 9",
                "raw_meat",
                1)
            { Description = Localization.Get("ui_tutorial_loot-item") }
            );
            quest.AddTask(new GatherOrBuyTutorialTask(
                    "step 10",
                    "wood",
                    20)
              { Description = Localization.Get("ui_tutorial_gather-wood") }
            );
            quest.AddTask(new GatherOrBuyTutorialTask(
                     "step 11",
                     "stone",
                     6)
               { Description = Localization.Get("ui_tutorial_gather-stone") } );
            quest.AddTask(new CraftItemTutorialTask(
                  "step 12",
                  "campfire",
                  1)
            { Description = Localization.Get("ui_tutorial_craft-campfire") });
            quest.AddTask(new PlaceItemTutorialTask(
                 "step 13",
                 "campfire",
                 1)
            {
                Description = Localization.Get("ui_tutorial_install-item")
            });
            // Quest raises OnStart before any task starts, so OnTutorialTaskStarted finds the
            // panel already set.
            quest.OnStart += startedQuest =>
            {
                TutorialPanel = _gameManager.DisplayManager.ShowPanelView("TutorialPanel") as TutorialPanel;
            };
            quest.OnTaskStarted += OnTutorialTaskStarted;
            quest.OnProgressUpdate += UpdateTutorialPanel;
            // On success the progress handler is removed first, then the panel is closed, the hint
            // hidden and the countdown dialog filled with its title and text.
            quest.OnComplete += (completedQuest, withBonus) =>
            {
                TutorialQuest.OnProgressUpdate -= UpdateTutorialPanel;
                if (TutorialPanel != null) TutorialPanel.Close();

                if (_hintPanel != null)
                {
                    _hintPanel.HideHint();
                }

                var countdown =
                    _gameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog") as TutorialCountdownDialog;
                if (countdown != null)
                {
                    countdown.SetData(Localization.Get("ui_tutorial"), Localization.Get("ui_tutorial_finish"));
                }
            };
            // Assigned last. The handlers above read TutorialQuest only when they run, by which
            // time it refers to this quest.
            TutorialQuest = quest;
        }

        void OnTutorialTaskStarted(Quest quest, IQuestTask questTask)
        {
            if (DebugMode)
                Debug.Log("<color=green><b>TASK START:</b></color>" + questTask);

            // костыль, который проверяет на тип входить ли таск в категорию туториал
            if (questTask.TaskType.ToString().Contains("Tutorial"))
                TutorialPanel.OnQuestTaskStart(questTask.TaskType);
        }

        void UpdateTutorialPanel(Quest quest, IQuestTask questTask)
        {
            // Only completions update the panel and analytics. Other progress reports are ignored
            // here.
            if (questTask.IsTaskComplete)
            {
                // костыль, который проверяет на тип входить ли таск в категорию туториал
                if (questTask.TaskType.ToString().Contains("Tutorial"))
                {
                    // The task id is passed twice, with a count of 1, so each finished tutorial
                    // step logs one event.
                    _gameManager.DataManager.Analytics.LogEvent(
                        "TutorialQuestTaskCompleted", 
                        questTask.TaskId,
                        questTask.TaskId, 
                        1);
                    
                    TutorialPanel.OnQuestTaskComplete(questTask.TaskType);
                }

            }

        }

        void DebugQuests()
        {

        }

        public void Clear()
        {
            if (TutorialQuest != null)
            {
                // Stops any delayed task start still pending before the tasks are cleared.
                _gameManager.QuestManager.StopAllCoroutines();
                var tasks = TutorialQuest.GetTasks();
                foreach (var task in tasks)
                {
                    // Nulling ProgressChanged detaches the quest from each task. Each task's Clear
                    // then releases its own subscriptions, such as ConvertItemTask's event bus
                    // listener.
                    task.Value.ProgressChanged = null;
                    task.Value.Clear();
                }

                TutorialQuest.CurrentTaskFromQueue = null;
                TutorialQuest.OnComplete = null;
                TutorialQuest.OnStart = null;
                TutorialQuest.OnProgressUpdate = null;
                TutorialQuest.OnTaskStarted = null;
                // With TutorialQuest null, Update does nothing and GetModel writes an empty list.
                // CreateTutorialQuest must run again before the tutorial can be loaded or started.
                TutorialQuest = null;
            }
        }

      
    }
}
