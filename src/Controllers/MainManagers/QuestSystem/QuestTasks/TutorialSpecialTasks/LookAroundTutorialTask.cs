/*
 * Tutorial task that completes once the player has turned the camera far enough on both rotation
 * axes. StartTask records the starting rotations and opens the tutorial dialog; ManualUpdate polls
 * the player's rotation and, when it has moved more than 0.05 since the last poll, updates the
 * largest offset seen from the start on each axis. When both largest offsets reach their targets,
 * the task marks itself complete and reports through ProgressChanged. Only the id and completion
 * flag are saved, so rotation progress is not kept across saves.
 */
namespace Assets.Scripts.Controllers.MainManagers.QuestSystem.QuestTasks.TutorialSpecialTasks
{
    using System;
    using Interfaces;
    using Models.SaveModels.NewSaveSystem;
    using Models.SaveModels.NewSaveSystem.QuestSystem;
    using UI.GameUi.QuestSystem.Tutorial;
    using UnityEngine;

    public class LookAroundTutorialTask : QuestTaskBase
    {
        /// <summary>
        /// Rotations when the task started; offsets are measured from these.
        /// </summary>
        private float _startXRotation;
        private float _startYRotation;

        /// <summary>
        /// Largest absolute offsets from the start seen so far; they only grow, so turning back
        /// does not undo progress.
        /// </summary>
        private float _maxXRotationOffset;
        private float _maxYRotationOffset;

        private TutorialCountdownDialog _dialog;

        /// <summary>
        /// Rotation at the last OnRotate call; it starts at 0, so the first poll runs OnRotate
        /// whenever the current rotation is more than 0.05 from zero.
        /// </summary>
        private float _lastXRot;
        private float _lastYRot;

        public LookAroundTutorialTask(string id, float targetOffsetX, float targetOffsetY)
        {
            TaskId = id;
            TaskType = QuestTasksTypes.LookAroundTutorial;
            TargetOffsetXRotation = targetOffsetX;
            TargetOffsetYRotation = targetOffsetY;
        }

        public float TargetOffsetXRotation { get; private set; }
        public float TargetOffsetYRotation { get; private set; }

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

        /// <summary>
        /// Sets GameManager directly instead of calling the base; this must run before
        /// ManualUpdate, which reads GameManager.
        /// </summary>
        public override void StartTask(GameManager gameManager)
        {
            GameManager = gameManager;
            _startXRotation = GameManager.LevelManager.Player.PlayerMovementController.RotationX;
            _startYRotation = GameManager.LevelManager.Player.PlayerMovementController.RotationY;

            _dialog = GameManager.DisplayManager.ShowDialogView("TutorialCountDownDialog") as TutorialCountdownDialog;
            if (_dialog != null)
            {
                _dialog.SetData(TaskTitle, Description);
            }

            IsTrackingNow = true;
        }

        public override void ManualUpdate()
        {
            var x = GameManager.LevelManager.Player.PlayerMovementController.RotationX;
            var y = GameManager.LevelManager.Player.PlayerMovementController.RotationY;
            // The 0.05 threshold skips OnRotate on frames with little or no camera movement.
            if (Math.Abs(x - _lastXRot) > 0.05f || Math.Abs(y - _lastYRot) > 0.05f)
            {
                OnRotate(x, y);
                _lastXRot = x;
                _lastYRot = y;
            }
        }

        public override void CompleteTask()
        {
            // Guard so a repeat call does not raise ProgressChanged again.
            if (IsTaskComplete)
            {
                return;
            }
            IsTrackingNow = false;
            IsTaskComplete = true;
            if (ProgressChanged != null)
                ProgressChanged.Invoke(this);
        }

        public override string ToString()
        {
            return Localization.Get("quest_verb_look_around");
        }

        private void OnRotate(float x, float y)
        {
            // Example: start X 10, targets 30 and 20; turning to X 45 gives xOffset 35, which
            // meets the X target, yet the task waits until some later poll brings the Y offset to
            // 20. Both axes may reach their targets on different polls.
            var xOffset = Mathf.Abs(_startXRotation - x);
            var yOffset = Mathf.Abs(_startYRotation - y);
            if (xOffset >= _maxXRotationOffset)
            {
                _maxXRotationOffset = xOffset;
            }

            if (yOffset >= _maxYRotationOffset)
            {
                _maxYRotationOffset = yOffset;
            }

            if (_maxXRotationOffset >= TargetOffsetXRotation && _maxYRotationOffset >= TargetOffsetYRotation)
            {
                CompleteTask();
            }
        }
    }
}
