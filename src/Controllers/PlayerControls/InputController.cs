using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.PlayerControls
{
    /// <summary>
    /// Reads the touches each frame and passes them to the player; the HUD buttons call
    /// InputPlayerBinder.
    /// </summary>
    public class InputController
    {
        public InputPlayerBinder InputPlayerBinder { get; private set; }

        /// <summary>
        /// Screen position of the movement touch, null when the touch ends.
        /// </summary>
        public Action<Vector2?> OnJoystickPositionChangedEvent;

        public InputController(GameManager gameManager)
        {
            InputPlayerBinder = new InputPlayerBinder(gameManager);
        }

        public void ManualUpdate(float deltaTime)
        {
        }
    }
}
