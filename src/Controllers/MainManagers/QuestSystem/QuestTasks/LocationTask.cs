/*
 * Completes when the player comes within TargetLocation.Radius of the location's position in its
 * scene. StartTask creates an empty GameObject at that position, puts a compass mark on it and
 * caches squared radii. ManualUpdate then measures the distance every frame near the target and
 * every two seconds farther out, but only while the selected scene is the location's scene. Check
 * refreshes the compass distance and completes the task inside the radius. CompleteTask removes
 * the mark, destroys the marker object and raises ProgressChanged. Only the completion flag is
 * saved. StartTask must run before ManualUpdate, because it sets the player, the compass and the
 * distances.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers.QuestSystem.Interfaces;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.QuestSystem;
using Assets.Scripts.UI.GameUi.HUD;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks
{
    public class LocationTask : QuestTaskBase
    {
        public QuestLocation TargetLocation;

        private PlayerViewController _player;
        /// <summary>
        /// Accumulates seconds since the last check, and is reset by Check.
        /// </summary>
        private float _updateTimer;
        /// <summary>
        /// The interval between checks outside the fast-update radius.
        /// </summary>
        private float _updateTime = 2.0f;

        /// <summary>
        /// Distances are compared squared throughout, so a square root is needed only for the
        /// compass text.
        /// </summary>
        protected float SqrRadius;
        protected float FastUpdateSqrRadius;
        /// <summary>
        /// The distance from the last check; ManualUpdate uses it to choose between per-frame and
        /// timed checks.
        /// </summary>
        private float _currentSqrDistance;

        private Transform _locationTransform;
        /// <summary>
        /// The marker object's instance ID, used as the identifier passed to UpdateMarkDistance and
        /// RemoveMark.
        /// </summary>
        private int _locationInstanceId;
        private UiCompassViewHud _compass;

        public LocationTask(string id, QuestLocation targetLocation)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.Location;
            TargetLocation = targetLocation;
        }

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
            if (saveModel != null)
            {
                IsTaskComplete = saveModel.IsComplete;
            }
        }

        public override void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;
            _player = GameManager.LevelManager.Player;

            // This must come before any compass distance update, because CreateLocationObject also
            // sets _locationInstanceId.
            _locationTransform = CreateLocationObject(TargetLocation);
            _compass = GameManager.LevelManager.Player.PlayerUiController.GameScreenView.CompassView;
            _compass.AddDynamicMark(_locationTransform, TargetLocation.Name);

            // Starting the timer at the interval makes the first ManualUpdate outside the fast
            // radius check immediately.
            _updateTimer = _updateTime;
            SqrRadius = TargetLocation.Radius*TargetLocation.Radius;
            // Adds 100 to the squared radius. For example, a radius of 10 gives squared radii of
            // 100 and 200, so per-frame checks start within about 14.1 units.
            FastUpdateSqrRadius = SqrRadius + 100;
            // This initial distance decides which branch ManualUpdate takes on its first call.
            _currentSqrDistance = (_player.CachedTransform.position - TargetLocation.Position).sqrMagnitude;

            IsTrackingNow = true;
        }

        public override void ManualUpdate()
        {
            // In any other scene nothing is measured, and the timer doesn't advance.
            if (GameManager.LevelManager.SelectedScene == TargetLocation.SceneName)
            {
                if (_currentSqrDistance <= FastUpdateSqrRadius)
                {
                    Check();
                }
                else
                {
                    _updateTimer += Time.deltaTime;
                    if (_updateTimer >= _updateTime)
                    {
                        Check();
                    }
                }
            }
        }

        private void Check()
        {
            _currentSqrDistance = (_player.CachedTransform.position - TargetLocation.Position).sqrMagnitude;
            // Resetting the timer here covers both branches, so the two-second wait restarts after
            // any check.
            _updateTimer = 0;

            // The distance is shown as a rounded whole number. For example, a squared distance of
            // 15278 gives about 123.6, shown as 124.
            _compass.UpdateMarkDistance(_locationInstanceId, Mathf.Sqrt(_currentSqrDistance).ToString("####"));

            if (_currentSqrDistance <= SqrRadius)
            {
                CompleteTask();
            }
        }

        public override void CompleteTask()
        {
            IsTrackingNow = false;

            // The transform is null when StartTask never ran, in which case no mark or marker
            // object exists to remove.
            if (_locationTransform != null)
            {
                GameManager.LevelManager.Player.PlayerUiController.GameScreenView.CompassView.RemoveMark(
                    _locationInstanceId);
                Object.Destroy(_locationTransform.gameObject);
            }

            IsTaskComplete = true;

            if (ProgressChanged != null)
            {
                ProgressChanged(this);
            }
        }

        public override string ToString()
        {
            return Localization.Get("quest_verb_go_to") + " " + TargetLocation.Name;
        }

        private Transform CreateLocationObject(QuestLocation targetLocation)
        {
            // The object holds only a Transform and serves as the position the compass points to.
            var objectTransform = new GameObject(targetLocation.Name + "Location").transform;
            objectTransform.position = targetLocation.Position;
            _locationInstanceId = objectTransform.GetInstanceID();
            return objectTransform;
        }
    }
}
