/*
 * Draws an on-screen virtual stick from the player's touch positions. Init hooks the move area's
 * press and drag and the look area's drag into the player's input controller, and listens to its
 * joystick position event. From then on, the input controller decides the positions and this view
 * only draws them. A null position or locked movement hides the stick. Otherwise the first
 * position places the base, and later positions move the thumb within a fixed radius.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// The virtual stick: MoveArea's touch drives the movement, LookArea's drag the look; the
    /// stick shows under the moving thumb.
    /// </summary>
    public class UiJoystickController : MonoBehaviour
    {
        public Transform ThumbSpriteTransform;

        public GameObject MoveArea;

        public GameObject LookArea;

        private Transform _cachedTransform;

        private GameObject _cachedGameObject;

        private PlayerMovementController _playerMovementController;

        private float _pixelSizeAdj;
        private float _maxThumbDelta;
        private float _maxThumbDeltaSqr;

        public void Init(GameManager gameManager)
        {
            _cachedTransform = transform;
            _cachedGameObject = gameObject;

            _playerMovementController = gameManager.LevelManager.Player.PlayerMovementController;
            var inputController = gameManager.LevelManager.Player.InputController;
            inputController.OnJoystickPositionChangedEvent += OnJoystickMove;
            UIEventListener.Get(MoveArea).onPress += inputController.JoystickPressed;
            UIEventListener.Get(MoveArea).onDrag += inputController.JoystickDragged;
            UIEventListener.Get(LookArea).onDrag += inputController.LookDragged;
            // Hidden until the first joystick position arrives.
            _cachedGameObject.SetActive(false);
            // Read once here and used to convert screen pixels into UI units.
            _pixelSizeAdj = gameManager.DisplayManager.UIRoot.pixelSizeAdjustment;
            // Thumb travel limit in UI units; the squared value lets the check skip a square root.
            _maxThumbDelta = 100f;
            _maxThumbDeltaSqr = _maxThumbDelta * _maxThumbDelta;
        }

        private void OnJoystickMove(Vector2? touchPosition)
        {
            if (touchPosition.HasValue && !_playerMovementController.Locked)
            {
                Vector2 newPos = touchPosition.Value;
                // Moves the origin to the screen center before scaling. On a 1920x1080 screen with
                // a scale of 1, a touch at (1060, 640) becomes (100, 100).
                newPos.x = (newPos.x - Screen.width / 2f) * _pixelSizeAdj;
                newPos.y = (newPos.y - Screen.height / 2f) * _pixelSizeAdj;

                // On the first position after hiding, the base jumps under the finger and the
                // thumb starts centered.
                if (!_cachedGameObject.activeSelf)
                {
                    _cachedTransform.localPosition = new Vector3(newPos.x, newPos.y, 0);
                    ThumbSpriteTransform.localPosition = Vector3.zero;
                    _cachedGameObject.SetActive(true);
                }
                else
                {
                    Vector3 thumbPos = ThumbSpriteTransform.localPosition;
                    thumbPos.x = newPos.x - _cachedTransform.localPosition.x;
                    thumbPos.y = newPos.y - _cachedTransform.localPosition.y;

                    // Past the limit, the thumb keeps its direction but is cut to the radius. An
                    // offset of (120, 160) has length 200 and becomes (60, 80).
                    if (thumbPos.sqrMagnitude > _maxThumbDeltaSqr)
                    {
                        thumbPos = thumbPos.normalized * _maxThumbDelta;
                    }
                    ThumbSpriteTransform.localPosition = thumbPos;
                }
            }
            else
            {
                _cachedGameObject.SetActive(false);
            }
        }
    }
}
