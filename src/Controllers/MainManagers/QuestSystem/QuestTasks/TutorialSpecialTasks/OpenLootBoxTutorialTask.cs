/*
 * Guides the player to a spawned crate and has them open it. StartTask spawns a crate at a fixed
 * spot, places the use-button highlight and shows an intro dialog. When that dialog closes, a
 * compass mark and distance tracking start, and the task subscribes to crate-open messages. While
 * tracking, ManualUpdate calls Check, which refreshes the compass distance; inside the crate's
 * radius, Check drops the mark and shows the highlight. Opening this crate shows a note dialog,
 * and closing the note completes the task, removing any leftover mark and the subscription.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces;
using Assets.Scripts.Models;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem;
using Assets.Scripts.UI.GameUi.HUD;
using Assets.Scripts.UI.GameUi.QuestSystem.Tutorial;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    public class OpenLootBoxTutorialTask : QuestTaskBase, ISubscriber
    {
        private TutorialCountdownDialog _dialog;
        private InventoryBox _inventoryBox;
        private QuestLocation _inventoryBoxLocation;
        /// <summary>
        /// Squared player-to-crate distance from the last Check; comparing squares avoids a square
        /// root except for the compass label.
        /// </summary>
        private float _currentSqrDistance;
        private PlayerViewController _player;
        private float _sqrLocationRadius;
        private float _updateTimer;
        private float _updateTime;
        private float _fastUpdateSqrRadius;
        private UiCompassViewHud _compass;
        /// <summary>
        /// Instance id of the location object, used as the key to update and remove its compass
        /// mark.
        /// </summary>
        private int _locationInstanceId;
        private Transform _locationTransform;

        public OpenLootBoxTutorialTask(string id)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.OpenLootBoxTutorial;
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
                IsTaskComplete = model.IsComplete;
            }
        }

        public override void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;
            _player = this.GameManager.LevelManager.Player;
            _compass = this.GameManager.LevelManager.Player.PlayerUiController.GameScreenView.CompassView;
            // The use-button highlight is positioned now but shown only when Check finds the
            // player within the crate's radius.
            this.GameManager.QuestManager.TutorialPanel.UseLootBoxTutorialWidget.transform.position = this.GameManager.LevelManager.Player.PlayerUiController
                .GameScreenView.ActionButtons.UseButton.transform.position;
            // The crate must exist first, because ShowTutorialDialog's close handler reads
            // _inventoryBoxLocation, which SpawnInvetoryBox fills.
            SpawnInvetoryBox();
            ShowTutorialDialog();
        }

        public override void ManualUpdate()
        {
            // Near the crate the distance is checked every frame; farther away only once per
            // _updateTime seconds, to keep the compass readout cheap.
            if (_currentSqrDistance <= _fastUpdateSqrRadius)
            {
                Check();
                return;
            }
            _updateTimer += Time.deltaTime;
            if (_updateTimer >= _updateTime)
            {
                Check();
            }
        }

        public override void CompleteTask()
        {
            if (IsTaskComplete == false)
            {
                IsTrackingNow = false;
                // A mark that is still present, for example when Check never ran inside the
                // radius, is removed here along with its location object.
                if (_locationTransform != null)
                {
                    this.GameManager.LevelManager.Player.PlayerUiController.GameScreenView.CompassView.RemoveMark(_locationInstanceId); 
                    Object.Destroy(_locationTransform.gameObject);
                }

                // Dropping the subscription here keeps later crate-open messages from showing the
                // note again.
                EventBus.EventBus.Instance.Unsubscribe(Topic.OnInventoryBoxOpen, this);
                IsTaskComplete = true;
                if (ProgressChanged != null) ProgressChanged(this);
            }
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Only OpenInventoryBoxMessage carries a crate; other message types are ignored.
            var message = baseMessage as OpenInventoryBoxMessage;
            if (message != null) OnInventoryBoxOpen(message.InventoryBox);
        }

        private void OnInventoryBoxOpen(InventoryBox inventoryBox)
        {
            // Only the crate spawned by this task counts; any other crate opening is ignored.
            if(_inventoryBox != inventoryBox) return;
            this.GameManager.QuestManager.TutorialPanel.UseLootBoxTutorialWidget.Hide();
           _dialog = GameManager.DisplayManager.ShowDialogView("BigTutorialCountDownDialog", null) as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(Localization.Get("ui_you_find_note"),
                Localization.Get("ui_tutorial_narrative_note_1"));
                // The task completes only after the note dialog is closed, not when the crate
                // opens.
                _dialog.OnCloseAction += OnNoteClosed;
            }
        }

        private void OnNoteClosed(UiBaseView uiBaseView)
        {
            CompleteTask();
            // The handler detaches itself after completing, so the same dialog object cannot
            // trigger it twice.
            _dialog.OnCloseAction -= OnNoteClosed;
        }

        private void OnCloseTutorialDialog(UiBaseView uiBaseView)
        {
            // Tracking starts only once the intro dialog is closed, so distance checks and the
            // crate-open subscription begin after the player has read it.
            AddCompassMark(_inventoryBoxLocation);
            SettingUpDistanceTraction(_inventoryBoxLocation);
            EventBus.EventBus.Instance.Subscribe(Topic.OnInventoryBoxOpen, this);
            IsTrackingNow = true;
            _dialog.OnCloseAction -= OnCloseTutorialDialog;
        }

        public override string ToString()
        {
            return string.Format("{0}", Localization.Get("quest_verb_open_lootbox"));
        }

        private void Check()
        {
            // Recomputes the distance and resets the slow-path timer on every call, from either
            // ManualUpdate branch.
            _currentSqrDistance = (_player.CachedTransform.position - _inventoryBoxLocation.Position).sqrMagnitude;
            _updateTimer = 0f;
            // The label shows the distance rounded to whole units, e.g. a squared distance of 40
            // gives about 6.32, shown as "6".
            _compass.UpdateMarkDistance(_locationInstanceId, Mathf.Sqrt(_currentSqrDistance).ToString("####"));

            // With the 2-unit crate radius the squared threshold is 4, so the mark is dropped once
            // the player is within 2 units.
            if (_currentSqrDistance <= _sqrLocationRadius)
            {
                RemoveCompassMark();
                this.GameManager.QuestManager.TutorialPanel.Panel.depth = 1;
                this.GameManager.QuestManager.TutorialPanel.UseLootBoxTutorialWidget.Show();
            }
        }

        private void RemoveCompassMark()
        {
            if (_locationTransform != null)
            {
                IsTrackingNow = false;
                this.GameManager.LevelManager.Player.PlayerUiController.GameScreenView.CompassView.RemoveMark(_locationInstanceId);
                Object.Destroy(_locationTransform.gameObject);
            }
        }

        private Transform CreateLocationObject(QuestLocation targetLocation)
        {
            var go = new GameObject(targetLocation.Name + "Location");
            Transform goTransform = go.transform;
            goTransform.position = targetLocation.Position;
            // Saved as the key for later UpdateMarkDistance and RemoveMark calls; AddDynamicMark
            // itself receives the transform.
            _locationInstanceId = goTransform.GetInstanceID();
            return goTransform;
        }

        private void SettingUpDistanceTraction(QuestLocation location)
        {
            // Starting at 2 makes the first slow-path Check run immediately if _updateTime is 2 or
            // less.
            _updateTimer = 2f;
            _sqrLocationRadius = location.Radius*location.Radius;
            // The fast band adds 5 to the squared radius: for radius 2 that is 4 + 5 = 9, so
            // per-frame checks start within 3 units.
            _fastUpdateSqrRadius = _sqrLocationRadius + 5;
            // Seeds the distance so the first ManualUpdate picks the right branch before any Check
            // has run.
            _currentSqrDistance = (_player.CachedTransform.position - location.Position).sqrMagnitude;
        }

        private void ShowTutorialDialog()
        {
            _dialog = this.GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog", null) as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Description);
                // This close handler is what starts the compass mark and tracking.
                _dialog.OnCloseAction += OnCloseTutorialDialog;
            }
        }

        private void AddCompassMark(QuestLocation location)
        {
            _locationTransform = CreateLocationObject(location);
            _compass.AddDynamicMark(_locationTransform, location.Name);
        }

        private void SpawnInvetoryBox()
        {
            // The crate is spawned with no parent at a fixed position and rotation, regardless of
            // where the player stands.
            _inventoryBox = GameResourcesManager.InstantiateFromReferenceGlobal("inventory_box_prefab",
                null, new Vector3(-158.1f, 90.32f, 6.65f), Vector3.one, Quaternion.Euler(2.16f, -46.87f, 17.82f)).GetComponent<InventoryBox>();

            _inventoryBox.Undestroyable = true;
            _inventoryBox.Unmoveable = true;
            // Two water bottles and two cans of fish; these are the item names the water and
            // canned-fish tasks look for.
            _inventoryBox.InitialItems = new Dictionary<string, int>
            {
                { "water_bottle", 2 },
                { "canned_food_fish", 2 }
            };
            _inventoryBox.Init(GameManager);
            
            // The quest location copies the crate's spawned position and uses a 2-unit radius for
            // the arrival check.
            _inventoryBoxLocation = new QuestLocation
            {
                Position = _inventoryBox.transform.position,
                Radius = 2f,
                SceneName = "FarmIsland",
                Name = "inventory box"
            };
        }

        public override void Clear()
        {
            // Removes only the subscription; a compass mark or location object that already exists
            // is left in place.
            EventBus.EventBus.Instance.Unsubscribe(Topic.OnInventoryBoxOpen, this);
        }
    }
}
