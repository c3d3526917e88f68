using System;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.PlayerControls
{
    /// <summary>
    /// Passes the touches of the joystick and look areas to the player; the HUD buttons call
    /// InputPlayerBinder.
    /// </summary>
    public class InputController
    {
        /// <summary>
        /// Thumb travel in pixels that gives full speed, as far as the joystick view lets the thumb go.
        /// </summary>
        private const float JoystickRadius = 100f;

        public InputPlayerBinder InputPlayerBinder { get; private set; }

        /// <summary>
        /// Screen position of the movement touch, null when the touch ends.
        /// </summary>
        public Action<Vector2?> OnJoystickPositionChangedEvent;

        private PlayerViewController _player;
        private Vector2 _joystickStart = new Vector2(Screen.width / 4f, Screen.height / 4f);
        private Vector2? _joystickTouch;
        private float _lookX, _lookY;

        public InputController(GameManager gameManager)
        {
            _player = gameManager.LevelManager.Player;
            InputPlayerBinder = new InputPlayerBinder(gameManager);
        }

        /// <summary>
        /// The look drag of the frame, in screen widths; the movement controller consumes it each
        /// frame.
        /// </summary>
        public void ManualUpdate(float deltaTime)
        {
            _player.PlayerMovementController.OnRotation(new Vector2(_lookX / Screen.width, _lookY / Screen.width));
            _lookX = _lookY = 0f;
        }

        /// <summary>
        /// A touch of the joystick area begins where the left thumb rests.
        /// </summary>
        public void JoystickPressed(GameObject go, bool isPressed)
        {
            _joystickTouch = isPressed ? _joystickStart : (Vector2?)null;
            MoveByJoystick();
        }

        public void JoystickDragged(GameObject go, Vector2 delta)
        {
            if (_joystickTouch.HasValue)
            {
                _joystickTouch = new Vector2(_joystickTouch.Value.x + delta.x, _joystickTouch.Value.y + delta.y);
                MoveByJoystick();
            }
        }

        public void LookDragged(GameObject go, Vector2 delta)
        {
            _lookX += delta.x;
            _lookY += delta.y;
        }

        private void MoveByJoystick()
        {
            float x = 0f, y = 0f;
            if (_joystickTouch.HasValue)
            {
                x = (_joystickTouch.Value.x - _joystickStart.x) / JoystickRadius;
                y = (_joystickTouch.Value.y - _joystickStart.y) / JoystickRadius;
                float length = Mathf.Sqrt(x * x + y * y);
                if (length > 1f)
                {
                    x /= length;
                    y /= length;
                }
            }
            _player.PlayerMovementController.OnPlayerMove(new Vector2(x, y));
            if (OnJoystickPositionChangedEvent != null)
            {
                OnJoystickPositionChangedEvent(_joystickTouch);
            }
        }
    }
}
