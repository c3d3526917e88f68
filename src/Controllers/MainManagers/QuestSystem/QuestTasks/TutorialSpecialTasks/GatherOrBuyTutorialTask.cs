/*
 * Tutorial variant of the gather-or-buy task that, for stone targets, guides the player to a fixed
 * spot with a compass mark. StartTask completes at once if the inventory already holds enough of
 * the item; otherwise it opens the tutorial dialog and, when the item name contains "stone",
 * creates an empty GameObject at the spot, registers it as a compass mark and starts distance
 * tracking. ManualUpdate rechecks the distance every frame near the spot and every two seconds
 * farther away, refreshing the compass text and removing the mark once the player is inside the
 * radius. Completion also removes the mark.
 */
namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    using Characters.PlayerControllers;
    using EventBus;
    using Interfaces;
    using Models.SaveModels;
    using Models.SaveModels.NewSaveSystem;
    using UI.GameUi.HUD;
    using UI.GameUi.QuestSystem.Tutorial;
    using UI.UiBaseControllers;
    using UnityEngine;

    public class GatherOrBuyTutorialTask : GatherOrBuyItemTask
    {
        private TutorialCountdownDialog _dialog;
        
        private PlayerViewController _player;
        private QuestLocation _stoneLocation;

        /// <summary>
        /// Squared location radius; comparing squared distances avoids a square root on each check.
        /// </summary>
        private float _sqrLocationRadius;
        /// <summary>
        /// Squared distance at or below which the distance is checked every frame instead of on the
        /// timer.
        /// </summary>
        private float _fastUpdateSqrRadius;
        private float _currentSqrDistance;
        private float _updateTimer;
        /// <summary>
        /// Seconds between distance checks while the player is outside the fast-update range.
        /// </summary>
        private float _updateTime = 2f;

        private Transform _locationTransform;
        /// <summary>
        /// Instance id of the location object, used as the compass mark's key for updates and
        /// removal.
        /// </summary>
        private int _locationInstanceId;

        private UiCompassViewHud _compass;

        public GatherOrBuyTutorialTask(string id, string targetItem, int targetCount) : base(id, targetItem, targetCount)
        {
            TaskType = QuestTasksTypes.GatherOrBuyItemTutorial;
        }




        public override void StartTask(GameManager gameManager)
        {
            base.StartTask(gameManager);
            
            _compass = GameManager.LevelManager.Player.PlayerUiController.GameScreenView.CompassView;
            _player = GameManager.LevelManager.Player;
            
            // Checks only the item's first name; when enough is already held, the task completes
            // without showing the dialog or any compass mark.
            if (_player.InventoryController.PlayerInventory.GetAmountResourceByName(TargetItem.Names[0]) >= TargetCount)
            {
                CompleteTask();
                return;
            }

            _dialog = GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog") as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Description);
            }

            if (TargetItem.Names[0].Contains("stone"))
            {
                // Fixed location on the FarmIsland scene with a radius of 50.
                _stoneLocation = new QuestLocation
                {
                    Name = "Камни",
                    Radius = 50,
                    Position = new Vector3(538.2f, 59.96f, -550.2f),
                    SceneName = "FarmIsland"
                };

                AddCompassMark(_stoneLocation);
                SettingUpDistanceTraction(_stoneLocation);
                IsTrackingNow = true;
            }
        }

        private void SettingUpDistanceTraction(QuestLocation location)
        {
            // Starting the timer at the interval makes the first ManualUpdate check the distance
            // at once.
            _updateTimer = 2f;
            _sqrLocationRadius = location.Radius * location.Radius;
            // Adds 5 to the squared radius, not to the radius: radius 50 gives 2500 for arrival
            // and 2505 for per-frame checks.
            _fastUpdateSqrRadius = _sqrLocationRadius + 5f;
            _currentSqrDistance = (_player.CachedTransform.position - location.Position).sqrMagnitude;
        }

        private void AddCompassMark(QuestLocation location)
        {
            _locationTransform = CreateLocationObject(location);
            _compass.AddDynamicMark(_locationTransform, location.Name);
        }

        private Transform CreateLocationObject(QuestLocation targetLocation)
        {
            var locationObject = new GameObject(targetLocation.Name + "Location").transform;
            locationObject.position = targetLocation.Position;
            _locationInstanceId = locationObject.GetInstanceID();
            return locationObject;
        }

        public override void ManualUpdate()
        {
            // No location object means no stone target was set up or the mark was already removed,
            // so nothing is tracked.
            if (_locationTransform == null)
            {
                return;
            }

            // _currentSqrDistance holds the value from the last check, so the choice of per-frame
            // or timed checks lags by one check.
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

        private void Check()
        {
            // Reads _stoneLocation, which is set only on the stone path; the null guard in
            // ManualUpdate keeps other items from reaching here.
            _currentSqrDistance = (_player.CachedTransform.position - _stoneLocation.Position).sqrMagnitude;
            _updateTimer = 0f;
            // Shows the distance in whole units via the "####" format.
            _compass.UpdateMarkDistance(_locationInstanceId, Mathf.Sqrt(_currentSqrDistance).ToString("####"));

            if (_currentSqrDistance <= _sqrLocationRadius)
            {
                RemoveCompassMark();
            }
        }

        private void RemoveCompassMark()
        {
            // The guard makes removal a no-op when there is no mark, so CompleteTask may call this
            // in every case.
            if (_locationTransform != null)
            {
                IsTrackingNow = false;
                GameManager.LevelManager.Player.PlayerUiController.GameScreenView.CompassView.RemoveMark(
                    _locationInstanceId);
                // Destroys the helper object; Unity's overloaded equality then makes
                // _locationTransform compare equal to null, which stops further ManualUpdate
                // checks.
                Object.Destroy(_locationTransform.gameObject);
            }
        }

        public override void CompleteTask()
        {
            RemoveCompassMark();
            base.CompleteTask();
      
        }
    }
}
