/*
 * Finds the player's main and long-distance cameras among the player's child markers, keeps two
 * parameter sets (normal and underwater) and copies the current one onto both cameras and their
 * fog layers. The constructor only finds the cameras and builds the modes. Nothing reaches the
 * cameras until SetCamerasMode or SetMainCameraDrawDistance runs RefreshCamerasSettings. A fog
 * colour from outside is accepted only while the current mode allows it. Death and respawn run as
 * coroutines on the player object: each tilts the main camera, then the death one shows a dialog
 * and the respawn one re-enables equipment.
 */
using Assets.Scripts.Controllers.Effects;
using Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerCameraModes;
using Assets.Scripts.Tools;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerCameraFxController
    {
		public Camera PlayerCamera;
		public Camera PlayerLongDistanceCamera;
		public CameraShaking CameraShaking;
		/// <summary>
		/// Null until InitializeScreenEffectsController runs, so any code that reaches
		/// ScreenEffects, such as restoring a save, needs that call first.
		/// </summary>
		public ScreenEffectsController ScreenEffects { get; private set;}

		private GameManager _gameManager;
		private PlayerViewController _player;
		private CameraFogLayer _mainCameraFog;
		private CameraFogLayer _longDistCameraFog;

		private PlayerCameraMode _cameraMode;
		private PlayerCameraModeBase _normalMode;
		private PlayerCameraModeBase _underwaterMode;
		private PlayerCameraModeBase _currentMode;

		/// <summary>
		/// Needs LevelManager.Player to be set already, because the cameras, fog layers and shaking
		/// component are all taken from that object.
		/// </summary>
		public PlayerCameraFxController(GameManager gameManager)
		{
			_gameManager = gameManager;
			_player = _gameManager.LevelManager.Player;
			InitCameras();
			InitCameraModes();
			CameraShaking = _player.GetComponent<CameraShaking>();
		}

		public void InitializeScreenEffectsController()
		{
			ScreenEffects = _player.GetComponent<ScreenEffectsController>();
			ScreenEffects.Initialize(_gameManager);
		}

		private void InitCameraModes()
		{
			_normalMode = new PlayerCameraModeBase();
			_normalMode.FogColor = Color.grey;
			// Normal mode leaves the fog colour to SetFogColor. Its fog starts at 70% of the main
			// distance, 500 × 0.7 = 350, and ends at 500.
			_normalMode.IsFogColorControlledFromOutside = true;
			_normalMode.MainDrawDistance = 500f;
			_normalMode.FarDrawDistance = 2000f;
			_normalMode.DistPercentWhenStartFog = 0.7f;

			_normalMode.CamClearFlags = CameraClearFlags.Depth;
			_normalMode.LongDistCamClearFlags = CameraClearFlags.Nothing;
			_normalMode.BackgroundColor = Color.black;

			_underwaterMode = new PlayerCameraModeBase();
			_underwaterMode.FogColor = new Color(0.1f, 0.3f, 0.4f, 1f);
			// Underwater mode ignores SetFogColor and applies its own fixed colour on refresh. A
			// start factor of 0 puts fog across 0 to 15 units.
			_underwaterMode.IsFogColorControlledFromOutside = false;
			_underwaterMode.MainDrawDistance = 15f;
			_underwaterMode.FarDrawDistance = 30f;
			_underwaterMode.DistPercentWhenStartFog = 0f;

			_underwaterMode.CamClearFlags = CameraClearFlags.Depth;
			_underwaterMode.LongDistCamClearFlags = CameraClearFlags.Nothing;
			_underwaterMode.BackgroundColor = new Color(0.1f, 0.3f, 0.4f, 1f);

			// Normal is current from the start, but its values reach the cameras only on the first
			// refresh.
			_currentMode = _normalMode;
		}

		private void InitCameras()
		{
			// If several markers share a part, the last one found wins. A part with no marker
			// leaves its camera and fog layer null.
			var partMarkers = _player.gameObject.GetComponentsInChildren<PlayerPartMarker>();
			foreach (var partMarker in partMarkers)
			{
				if (partMarker.PlayerPart == PlayerPart.MainPlayerCamera)
				{
					PlayerCamera = partMarker.GetComponent<Camera>();
					_mainCameraFog = partMarker.GetComponent<CameraFogLayer>();
				}
				else if (partMarker.PlayerPart == PlayerPart.LongDistancePlayerCamera)
				{
					PlayerLongDistanceCamera = partMarker.GetComponent<Camera>();
					_longDistCameraFog = partMarker.GetComponent<CameraFogLayer>();
				}
			}
		}

		public void SetFogColor(Color fogColor)
		{
			// When the mode owns the colour, the call is dropped rather than stored. After
			// returning to normal mode, the fog keeps the underwater colour until SetFogColor is
			// called again.
			if (_currentMode.IsFogColorControlledFromOutside)
			{
				_mainCameraFog.FogColor = fogColor;
				_longDistCameraFog.FogColor = fogColor;
			}
		}

		public void SetMainCameraDrawDistance(float drawDist)
		{
			// Only the normal mode's distance changes. While underwater, the refresh reapplies the
			// underwater values, so the new distance shows after switching back to normal.
			_normalMode.MainDrawDistance = drawDist;
			RefreshCamerasSettings();
		}

		public void SetCamerasMode(PlayerCameraMode camMode)
		{
			// Modes other than Normal and Underwater are ignored and trigger no refresh.
			if (camMode == PlayerCameraMode.Normal)
			{
				_currentMode = _normalMode;
				RefreshCamerasSettings();
			}
			else if (camMode == PlayerCameraMode.Underwater)
			{
				_currentMode = _underwaterMode;
				RefreshCamerasSettings();
			}
		}

		private void RefreshCamerasSettings()
		{
			//drawDistance
			PlayerCamera.farClipPlane = _currentMode.MainDrawDistance;
			// The long-distance camera starts where the main one ends, so together they cover
			// 0–500 and 500–2000 in normal mode, or 0–15 and 15–30 underwater.
			PlayerLongDistanceCamera.nearClipPlane = _currentMode.MainDrawDistance;
			PlayerLongDistanceCamera.farClipPlane = _currentMode.FarDrawDistance;

			//fog
			_mainCameraFog.FogStartDistance = _currentMode.MainDrawDistance * _currentMode.DistPercentWhenStartFog;
			_mainCameraFog.FogEndDistance = _currentMode.MainDrawDistance;
			if (!_currentMode.IsFogColorControlledFromOutside)
			{
				_mainCameraFog.FogColor = _currentMode.FogColor;
				_longDistCameraFog.FogColor = _currentMode.FogColor;
			}
			
			//cleratFlags and background
			PlayerCamera.clearFlags = _currentMode.CamClearFlags;
			// In Unity, Depth on the main camera clears only the depth buffer and Nothing on the
			// long-distance camera clears nothing, so the colour already drawn stays in the
			// buffer.
			PlayerLongDistanceCamera.clearFlags = _currentMode.LongDistCamClearFlags;
			PlayerCamera.backgroundColor = _currentMode.BackgroundColor;
			PlayerLongDistanceCamera.backgroundColor = _currentMode.BackgroundColor;
		}

		public void ShowDeathAnimation()
		{
			// The coroutine runs on the player object, so Unity stops it if that object is
			// disabled or destroyed.
			_player.StartCoroutine(ProcessDeathAnimation());
		}

		public void ShowRespawnAnimation()
		{
			_player.StartCoroutine(ProcessRespawnAnimation());
		}

		private IEnumerator ProcessDeathAnimation()
		{
			// Equipment goes off before the tilt and stays off until ProcessRespawnAnimation turns
			// it back on.
			_player.PlayerEquipmentController.DisableCurrentController();
			Transform camTransform = PlayerCamera.transform;
			Quaternion camRotStart = camTransform.localRotation;
			Vector3 tempRot = camTransform.localRotation.eulerAngles;
			// Only the pitch changes: x becomes -90 while y and z keep their current values.
			tempRot.x = -90f;
			Quaternion camRotFinish = Quaternion.Euler(tempRot);
			float animTime = 0;
			// animTime grows by the frame time before each rotation, so the tilt takes about one
			// second. Quaternion.Lerp clamps t, so an overshoot such as 1.02 on the last frame
			// lands exactly on the finish rotation.
			while (animTime < 1f)
			{
				animTime += Time.deltaTime;
				yield return new WaitForEndOfFrame();
				camTransform.localRotation = Quaternion.Lerp(camRotStart, camRotFinish, animTime);
			}
			yield return new WaitForSeconds(0.5f);
			_gameManager.DisplayManager.ShowDialogView("AfterDeathDialog");
		}

		private IEnumerator ProcessRespawnAnimation()
		{
			Transform camTransform = PlayerCamera.transform;
			Quaternion camRotStart = camTransform.localRotation;
			Vector3 tempRot = camTransform.localRotation.eulerAngles;
			// Pitch returns to level, starting from wherever the death tilt left the camera.
			tempRot.x = 0f;
			Quaternion camRotFinish = Quaternion.Euler(tempRot);
			float animTime = 0;
			while (animTime < 1f)
			{
				animTime += Time.deltaTime;
				yield return new WaitForEndOfFrame();
				camTransform.localRotation = Quaternion.Lerp(camRotStart, camRotFinish, animTime);
			}
			yield return new WaitForSeconds(0.5f);
			// Equipment returns only after the tilt and a further half-second wait.
			_player.PlayerEquipmentController.EnableCurrentController();
		}	
	}
}
