/*
 * Turns stored stick, rotation and jump input into CharacterController motion, view rotation, step
 * sounds and fall damage for the player. PlayerViewController calls Initialize once and then
 * ManualUpdate each frame, while OnPlayerMove, OnRotation, OnPlayerJump and SetRunMode only store
 * values for the next ManualUpdate. Each update applies knockback from AddImpact, integrates the
 * jump velocity and builds a velocity in _moveDirectionPlayer for land or water. Unless Locked, it
 * then turns the view, plays sounds and moves, and the per-frame rotation and move vectors are
 * zeroed as they are used. While a car controller is set, the only work done is turning the sky
 * camera to follow the camera pivot.
 */
using System;
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerMovementController : MonoBehaviour
    {
        private const float RotationSpeedMultiplier = 7f;
        private const float MoveSpeedMultiplier = 10f;
        /// <summary>
        /// Scales rotation input into degrees: input 0.5 with SensivityMult 0 adds 0.5 * 60 *
        /// Lerp(1, 7, 0.5) = 0.5 * 60 * 4 = 120 degrees to the accumulated angle.
        /// </summary>
        private const float FullRotationValue = 60;
        /// <summary>
        /// Backward walking input is cut to a tenth of its size, and PlayMoveSounds also uses this
        /// value as its tolerance for full-length input.
        /// </summary>
        private const float BackMoveCcoefficient = 0.1f;
        /// <summary>
        /// Last stick input, with x sideways and z forward. It stays until OnPlayerMove replaces
        /// it, and RunMode overwrites z with 1 on every land update.
        /// </summary>
        Vector3 _moveInputVector = new Vector3(0f,0f,0f);

        public Transform CameraPivot;

        /// <summary>
        /// Yaw in degrees, added on top of the starting yaw. RotationY is the pitch, and it is
        /// clamped to MinimumY..MaximumY only outside auto-aim.
        /// </summary>
        [HideInInspector] public float RotationX;
        [HideInInspector] public float RotationY;

        private const int MinimumY = -50, MaximumY = 50;

        public CharacterController CharacterController { get; private set; }

        private Transform _cachedTransform;
        private PlayerViewController _playerViewController;
        private GameObject _skyCamera;
        private float _stepSoundTime;

        private float _originalRotation;

        public PlayerRespawnController RespawnController { get; private set; }

        public bool Locked { get; set; }
        public bool ForceLock { get; set; }
        public bool RunMode { get; set; }
        public bool Jump { get; set; }
        public bool UnderWaterMode { get; set; }
        public bool InWaterMode { get; set; }

        public float Speed { get; set; }
        /// <summary>
        /// MoveCharacter multiplies land input by this value, so with the 0 set in Initialize the
        /// stick produces no walking until it is raised. Rotation uses 1 + SensivityMult instead.
        /// </summary>
        public float SensivityMult { get; set; }
        public bool InBunker { get; set; }
        public float WalkFactor = 8.5f, RunFactor = 2f;

        /// <summary>
        /// Unit vector from the camera pivot to the auto-aim target. SetCurrentRotation rebuilds
        /// it, and it is zero when nothing is aimed at. The move methods run before
        /// SetCurrentRotation, so they use the vector from the previous update.
        /// </summary>
        private Vector3 _manualViewVector;

        /// <summary>
        /// Vertical speed added to the move vector. OnPlayerJump sets it, gravity lowers it while
        /// airborne, and on landing it is turned into fall damage.
        /// </summary>
        private float _jumpVelocity;
        

        private Vector3 _playerPosChange;
        private Vector3 _playerPosPrev;

        /// <summary>
        /// Rotation input for one update; SetCurrentRotation consumes it and zeroes it.
        /// </summary>
        public Vector3 _rotationValue = new Vector3(0f,0f,0f);

        /// <summary>
        /// Velocity in world units per second built by the move methods. ApplyMoveVector scales it
        /// by the frame time and then zeroes it.
        /// </summary>
        private Vector3 _moveDirectionPlayer = new Vector3(0f,0f,0f);

        /// <summary>
        /// Knockback velocity from AddImpact, which fades out in UpdateImpact.
        /// </summary>
        private Vector3 _impact = Vector3.zero;


        /// <summary>
        /// Needs a CharacterController and a PlayerViewController on the same GameObject. The
        /// PlayerViewController's CachedTransform must already be set, because ResetPrevPosition
        /// reads it. The current yaw is stored so that RotationX is measured from it.
        /// </summary>
        public void Initialize(GameManager gameManager)
        {
            Speed = 4f;
            SensivityMult = 0f;
            RespawnController = new PlayerRespawnController();
            RespawnController.Initialize(gameManager);

            CharacterController = GetComponent<CharacterController>();
            _playerViewController = GetComponent<PlayerViewController>();
            _cachedTransform = transform;
            _originalRotation = _cachedTransform.rotation.eulerAngles.y;

            ResetPrevPosition();
        }

        /// <summary>
        /// The direction is normalized and the force divided by 50, so a hit toward (0, -1, 0) with
        /// force 100 adds (0, 2, 0) to the knockback.
        /// </summary>
        public void AddImpact(Vector3 dir, float force)
        {
            dir.Normalize();
            if (dir.y < 0)
                dir.y = -dir.y; // reflect down force on the ground
            _impact += dir.normalized * force / 50.0f;
        }

        public void ManualUpdate(float deltaTime)
        {
            // Knockback and jump velocity are updated first, so the grounded state and jump speed
            // are current before the move vector is built.
            UpdateImpact();
            UpdateVelocityJump();

            // With a car controller set, no walking, rotation or sounds happen here; only the sky
            // camera keeps following the camera pivot.
            if (_playerViewController.WorldInteractionController.CarController == null)
            {
                if (InWaterMode)
                    MoveCharacterInWater();
                else
                    MoveCharacter();

                // ForceLock sets Locked again on every update, and clearing ForceLock leaves
                // Locked as it is.
                if (ForceLock)
                    Locked = true;

                if (!Locked)
                {
                    SetCurrentRotation();
                    PlayMoveSounds();
                    ApplyMoveVector();
                }
            }
            else
            {
                RotateSkyCamera();
            }
            // The jump flag lasts for a single update. This lets UpdateVelocityJump keep the new
            // jump velocity on the frame the player is still grounded.
            Jump = false;
        }

        private void UpdateImpact()
        {
            // Knockback smaller than 0.2 is not applied but still decays. The Lerp factor 5 *
            // deltaTime keeps about 92 % of the knockback per frame at 60 frames per second.
            if (_impact.magnitude > 0.2)
                CharacterController.Move(_impact * Time.deltaTime);
            _impact = Vector3.Lerp(_impact, Vector3.zero, 5 * Time.deltaTime);
        }

        private void UpdateVelocityJump()
        {
            
            
            // When grounded, the first update without a jump clears any leftover jump velocity. If
            // that velocity was below Physics.gravity.y, it first deals velocity / gravity.y * 30
            // damage: with gravity -9.81, landing at -19.62 deals 60. When airborne and neither in
            // water nor locked, gravity lowers the velocity each frame.
            if (CharacterController.isGrounded)
            {
                if (!Jump && Mathf.Abs(_jumpVelocity)>0f)
                {
                    if (_jumpVelocity<Physics.gravity.y)
                        _playerViewController.MakeDamage(_jumpVelocity/Physics.gravity.y*30f);

                    _jumpVelocity = 0f;
                }
                
                ResetPrevPosition();
            }
            else if (!InWaterMode && !Locked)
            {
                _jumpVelocity += Physics.gravity.y*Time.smoothDeltaTime;
                _playerPosChange += _playerViewController.CachedTransform.position - _playerPosPrev;
                _playerPosPrev = _playerViewController.CachedTransform.position;
            }
            
        }

        private void MoveCharacter()
        {
            if (RunMode)
                _moveInputVector.z = 1;

            // Each input axis is boosted by Lerp(1, 10, |axis|), so 0.5 becomes 0.5 * 5.5 = 2.75.
            // This happens before SensivityMult, the backward cut and
            // GameHelper.ConstrainToPlusMinusOne.
            Vector2 multipliers = GetMultipliers(_moveInputVector);
            float speedGain = Mathf.Lerp(1f, MoveSpeedMultiplier, multipliers.x);
            float x = _moveInputVector.x * speedGain;
            speedGain = Mathf.Lerp(1f, MoveSpeedMultiplier, multipliers.y);
            float z = _moveInputVector.z * speedGain;
            x *= SensivityMult;
            z *= SensivityMult;
            
            if (z < 0f)
                z *= BackMoveCcoefficient;

            x = GameHelper.ConstrainToPlusMinusOne(x);
            z = GameHelper.ConstrainToPlusMinusOne(z);

            // During auto-aim with an animal nearby, only forward input counts, and it follows the
            // aim vector. Otherwise the input is turned by the player's own transform.
            if (!_playerViewController.WorldInteractionController.AutoAimMode ||
                _playerViewController.WorldInteractionController.NearAnimal == null)
                _moveDirectionPlayer = _playerViewController.CachedTransform.TransformDirection(new Vector3(x, 0, z));
            else
                _moveDirectionPlayer = _manualViewVector * z;

            // Height is dropped from the walking direction. Gravity and jump speed are added after
            // the Speed and RunMode scaling, so those two do not scale them.
            _moveDirectionPlayer.y = 0f;
            

            if (RunMode)
                _moveDirectionPlayer *= 2;

            _moveDirectionPlayer *= Speed;
            _moveDirectionPlayer += Physics.gravity;
            _moveDirectionPlayer.y += _jumpVelocity;
        }

        /// <summary>
        /// In water only forward input moves the player, along the camera pivot's forward or the
        /// aim vector, at half Speed and with no gravity added.
        /// </summary>
        private void MoveCharacterInWater()
        {
            float z = _moveInputVector.z;
            if (z < 0f)
                z = 0f;
           
            if (!_playerViewController.WorldInteractionController.AutoAimMode ||
                _playerViewController.WorldInteractionController.NearAnimal == null)
            {
                _moveDirectionPlayer = CameraPivot.transform.forward.normalized;
            }
            else
            {
                _moveDirectionPlayer = _manualViewVector;
            }

            // At the surface, vertical aim is dropped unless the view points down by more than
            // 0.2, so the player moves downward only when looking clearly down. Underwater, the
            // jump velocity is cleared instead.
            if (!UnderWaterMode)
            {
                if (_moveDirectionPlayer.y > -0.2f)
                    _moveDirectionPlayer.y = 0f;

                _moveDirectionPlayer.Normalize();
                
            }
            else
            {
                _jumpVelocity = 0f;
            }
            _moveDirectionPlayer *= Speed * 0.5f * z;
        }

        private void ApplyMoveVector()
        {
            Vector3 distance = _moveDirectionPlayer * Time.smoothDeltaTime;
            CharacterController.Move(distance);
            // Distance walked is counted per frame over the ground, so the gravity and jump part of
            // the move vector adds nothing.
            _playerViewController.PlayerStatsController.Ratings.PlayerWalked += new Vector3(distance.x, 0f, distance.z).magnitude;
            _moveDirectionPlayer = Vector3.zero;
        }

        private void SetCurrentRotation()
        {
            Vector2 multipliers = GetMultipliers(_rotationValue);
            RotationX += _rotationValue.x * FullRotationValue *
                         Mathf.Lerp(1f, RotationSpeedMultiplier, multipliers.x) * (1 + SensivityMult);
            RotationY += _rotationValue.z * FullRotationValue *
                         Mathf.Lerp(1f, RotationSpeedMultiplier, multipliers.y) * (1 + SensivityMult);
            _rotationValue = Vector3.zero;
            _manualViewVector = Vector3.zero;

            // With auto-aim and a near animal, the camera pivot is pointed straight at the animal,
            // raised by its AutoAimYOffset. RotationX and RotationY keep accumulating here but are
            // neither clamped nor applied.
            if (_playerViewController.WorldInteractionController.AutoAimMode &&
                _playerViewController.WorldInteractionController.NearAnimal != null)
            {
                var target = _playerViewController.WorldInteractionController.NearAnimal.CachedTransform.position;
                target.y += _playerViewController.WorldInteractionController.NearAnimal.AutoAimYOffset;

                _manualViewVector = (target - CameraPivot.transform.position);
                _manualViewVector = Vector3.Normalize(_manualViewVector);

                CameraPivot.forward = _manualViewVector;
            }
            else
            {
                RotationY = Mathf.Clamp(RotationY, MinimumY, MaximumY);

                // Each update closes 80 % of the remaining angle toward the target yaw and pitch.
                // Pitch is negated, so a positive RotationY tilts the camera up.
                transform.rotation = Quaternion.Slerp(transform.rotation,
                    Quaternion.Euler(0f, _originalRotation + RotationX, 0f), 0.8f);
                CameraPivot.localRotation = Quaternion.Slerp(CameraPivot.localRotation,
                    Quaternion.Euler(-RotationY, 0f, 0f), 0.8f);
            }
            RotateSkyCamera();
        }

        private void PlayMoveSounds()
        {
            // Input shorter than 0.1 (squared length under 0.01) plays nothing and leaves the
            // timer untouched.
            if (Math.Abs(_moveInputVector.sqrMagnitude) < 0.01f)
                return;

            // The timer counts down by deltaTime. Once it reaches zero, a sound is played and the
            // interval restarts from the input size. Integer Random.Range excludes its upper
            // bound, so swim_1 to swim_3 and step variants 0 to 2 are picked.
            if (_stepSoundTime <= 0)
            {
                if (UnderWaterMode)
                {
                    _stepSoundTime = _moveInputVector.z * Speed;
                }
                else if (InWaterMode)
                {
                    _playerViewController.GameManager.SoundManager.PlayGameFxForced("swim_" + (UnityEngine.Random.Range(1, 4)), 0f, 1f, false);
                    _stepSoundTime = 3.0f / (_moveInputVector.sqrMagnitude * Speed);
                }
                else
                {
                    // Ground steps are heard only while grounded, but the interval is restarted in
                    // the air as well.
                    if (CharacterController.isGrounded)
                    {
                        if (InBunker)
                        {
                            _playerViewController.GameManager.SoundManager.PlayGameFxForced("metal_step_" + (UnityEngine.Random.Range(0, 3)),
                                0f, 1f, false);
                        }
                        else
                        {
                            _playerViewController.GameManager.SoundManager.PlayGameFxForced("ground_step_" + (UnityEngine.Random.Range(0, 3)),
                                0f, 1f, false);
                        }
                    }
                    // With Speed 4, full input gives 3 / (4 * 2) = 0.375 s between steps, while
                    // input of squared length 0.5 gives 3 / (2 * 8.5), about 0.18 s.
                    float inputSqrMagnitude = _moveInputVector.sqrMagnitude;
                    float stepSpeed = inputSqrMagnitude * Speed;
                    // Input close to full length (squared length within 0.1 of 1) uses
                    // RunFactor; shorter input uses the larger WalkFactor, which makes up for
                    // its smaller squared length.
                    _stepSoundTime = Math.Abs(inputSqrMagnitude - 1.0f) < BackMoveCcoefficient ? (3.0f / (stepSpeed * RunFactor)) : (3.0f / (stepSpeed * WalkFactor));
                }
            }
            else
            {
                _stepSoundTime -= Time.deltaTime;
            }
        }

        private void RotateSkyCamera()
        {
            // The sky camera is looked up lazily: the first call only caches it, and its rotation
            // is copied from the next call on.
            if (_skyCamera != null)
            {
                _skyCamera.transform.rotation = CameraPivot.transform.rotation;
            }
            else
            {
                _skyCamera = _playerViewController.GameManager.LevelManager.WorldController.SkyTimeChangeController
                    .SkyboxCamera;
            }
        }

        private Vector2 GetMultipliers(Vector3 fingerInputOriginal)
        {
            // Absolute input per axis, capped at 1, used as the Lerp weight for the speed and
            // rotation boosts.
            Vector2 multipliers = new Vector2(Mathf.Abs(fingerInputOriginal.x), Mathf.Abs(fingerInputOriginal.z));
            if (multipliers.x > 1f)
                multipliers.x = 1f;
            if (multipliers.y > 1f)
                multipliers.y = 1f;
            return multipliers;
        }

        /// <summary>
        /// Called on every grounded update, so airborne position tracking starts from where the
        /// player left the ground.
        /// </summary>
        public void ResetPrevPosition()
        {
            _playerPosChange = Vector3.zero;
            _playerPosPrev = _playerViewController.CachedTransform.position;
        }

        public void OnPlayerJump(float jumpSpeed)
        {
            Jump = true;
            _jumpVelocity = jumpSpeed;
        }

        /// <summary>
        /// The stick's y axis becomes forward z.
        /// </summary>
        public void OnPlayerMove(Vector2 direction)
        {
            _moveInputVector.x = direction.x;
            _moveInputVector.z = direction.y;
        }

        /// <summary>
        /// The stick's last position, x sideways and z forward; the car is driven with it.
        /// </summary>
        public Vector3 MoveInput
        {
            get { return _moveInputVector; }
        }

        public void SetRunMode(bool runModeState)
        {
            RunMode = runModeState;
        }

        public void OnRotation(Vector2 value)
        {
            _rotationValue.x = value.x;
            _rotationValue.z = value.y;
        }
    }
}
