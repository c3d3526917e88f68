/*
 * Shows the player's marker on a map texture. The marker turns with the player's yaw and is placed
 * by scaling the world x and z position into half the texture size. That size is worked out once
 * in OnInitialize from the UI root's height. Update then moves and turns the marker every frame
 * once the dialog is initialized.
 */
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

#pragma warning disable 0649
namespace Assets.Scripts.UI.GameUi.HUD
{
// ReSharper disable once ClassNeverInstantiated.Global
    public class UiMapViewDialog : UiBaseDialogView
    {
        public UITexture MapTexture;

        public GameObject PlayersPoint;

        public GameObject CloseButton;

        private Vector3 _playerWorldPoint;

        private Vector2 _playerOnMapPoint;

        private int _textureSizeXhalf;

        private int _textureSizeYhalf;

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseButton.gameObject).onPress += CloseButtonPressed;

            // A manual height of 720 gives 360, then 260, then a half size of 198; the texture is
            // treated as square.
            var yMinPoint = UIRoot.list[0].manualHeight / 2;
            int minPoint = yMinPoint - 100;
            _textureSizeXhalf = Mathf.RoundToInt(minPoint * 0.76f);
            _textureSizeYhalf = _textureSizeXhalf;

            _playerWorldPoint = GameManager.LevelManager.Player.CachedTransform.position;
            // Negated so the marker turns the same way on screen as the player turns in the world.
            PlayersPoint.transform.localEulerAngles = new Vector3(0, 0, -GameManager.LevelManager.Player.CachedTransform.rotation.eulerAngles.y);
        }

        private void CloseButtonPressed(GameObject go, bool state)
        {
            Close();
        }

        private void Update()
        {
            if (!Initialized)
            {
                return;
            }

            PlayersPoint.transform.localEulerAngles = new Vector3(0, 0, -GameManager.LevelManager.Player.CachedTransform.rotation.eulerAngles.y);

            var playerPos = GameManager.LevelManager.Player.CachedTransform.position;

            // World x maps to map x and world z maps to map y, both scaled linearly from the world
            // origin.
            _playerOnMapPoint = new Vector2(
                playerPos.x / 3826f * _textureSizeXhalf,
                playerPos.z / 3826f * _textureSizeYhalf);

            PlayersPoint.transform.localPosition = _playerOnMapPoint;
        }
    }
}
