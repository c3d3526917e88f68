/*
 * Lets the player act on the world: pick up nearby items, use or long-tap objects under the screen
 * center, grab and place moveable objects, get in and out of cars, switch underwater mode and
 * check no-construction zones. ManualUpdate is the per-frame driver. It clears out-of-range
 * auto-aim and item targets, runs a three-second zone check and a one-second center raycast for
 * the info text, and turns the use-button press state into a short tap (UseButtonClicked) or a
 * long tap (OnLongTap). NearWorldItem and NearAnimal are filled through UpdateNearWorldItem and
 * UpdateNearAnimal. Center raycasts briefly disable the player's CharacterController so the
 * player's own collider is not hit.
 */
using System.Collections.Generic;
using static Assets.Scripts.Controllers.Characters.Behaviours.BasicLifeFormBehavior;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Tools;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerWorldInteractionController
    {
        /// <summary>
        /// Item the pick-up button acts on. It is adopted only while nothing is tracked and it is
        /// in range, and it is cleared on pick-up, when its squared distance passes 30, or when its
        /// ItemHolder goes null.
        /// </summary>
        public WorldItem NearWorldItem;
		/// <summary>
		/// Auto-aim target, tracked only while AutoAimMode is on. An animal is picked within 8
		/// units and dropped beyond 10 units or once dead, so an animal between the two radii stays
		/// selected but is not newly chosen.
		/// </summary>
		public BasicLifeForm NearAnimal;
        /// <summary>
        /// Non-null only for the duration of the interactive.Use call in TryUseObject, so code
        /// running inside Use can read which object is being used.
        /// </summary>
        public IBaseInteractive CurrentUsableObject { get; set; }
		/// <summary>
		/// Starts false and is first set about a second in, when the initial zone timer of 1 runs
		/// out; after that it is refreshed every three seconds.
		/// </summary>
		public bool CanBuild { get; private set; }
		public bool AutoAimMode { get; set; }
		/// <summary>
		/// Non-null while the player is in a car. UseButtonClicked and SetUnderwaterMode call
		/// ExitCar when it is set, and ExitCar clears it.
		/// </summary>
		public OihCarController CarController { get; set; }
		/// <summary>
		/// Set in the constructor from a PlayerPartMarker; it stays null when no marker has that
		/// part, and the last matching marker wins when there are several.
		/// </summary>
		public GameObject CarryObjectPoint;

		/// <summary>
		/// When true, GetItemFromGroundButtonClicked does nothing; the use-button pick-up path
		/// through TryGetObject does not check it.
		/// </summary>
		public bool TutorialPickUpItemLock;

		/// <summary>
		/// Press state comes from ChangeUseButtonState; UpdateUseButton adds up hold time against
		/// the one-second threshold to tell a tap from a long tap.
		/// </summary>
		private bool _useButtonPressed;
		private float _useButtonPressTime;
		private const float UseButtonPressTreshold = 1f;

        private GameManager _gameManager;
        private PlayerViewController _player;
		
        /// <summary>
        /// Object grabbed by a long tap. While it is set, another long tap releases the equipment
        /// grab, and PlaceMoveableObject places the object and clears this field.
        /// </summary>
        private IMoveable _currentMoveableObj;

        private const float USE_OBJECT_DISTANCE = 5f; // Дистанция для использования того или иного объекта от камеры.

        /// <summary>
        /// Both countdowns start at 1, so the first raycast and zone check run about a second after
        /// construction; afterwards the raycast repeats roughly every second and the zone check
        /// every three seconds.
        /// </summary>
        private float _raycastTimer = 1f;
        private float _constructionZoneCheckTimer = 1f;

        /// <summary>
        /// Collected once in the constructor, so zones that appear later are not checked.
        /// </summary>
        private List<Collider> _noConstructionZoneColliders = new List<Collider>();

        /// <summary>
        /// gameManager.LevelManager.Player must already exist, since it is read here and searched
        /// for the carry point.
        /// </summary>
        public PlayerWorldInteractionController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = gameManager.LevelManager.Player;
            var noConstructionZones = Object.FindObjectsOfType<NoConstructionZoneController>();
            foreach (var zone in noConstructionZones)
            {
                var col = zone.GetComponent<Collider>();
                // Zones without a Collider are skipped and never block building.
                if (col != null)
                {
                    _noConstructionZoneColliders.Add(col);
                }
            }

            var parts = _player.gameObject.GetComponentsInChildren<PlayerPartMarker>();
            foreach (var playerPartMarker in parts)
            {
                if (playerPartMarker.PlayerPart == PlayerPart.CarryObjectPoint)
                {
                    CarryObjectPoint = playerPartMarker.gameObject;
                }
            }
        }

        /// <summary>
        /// Turns off the player's CharacterController around a single Physics.Raycast so a ray
        /// starting inside the player does not stop on the player's own collider. It then restores
        /// the previous enabled state, which can already be off, as in a car.
        /// </summary>
        public bool RaycastIgnorePlayer(Ray ray, out RaycastHit hitInfo, float dist)
        {
            var playerColl = _player.PlayerMovementController.CharacterController;
            var lastState = playerColl.enabled;
            playerColl.enabled = false;
            var raycastResult = Physics.Raycast(ray, out hitInfo, dist);
            playerColl.enabled = lastState;
            return raycastResult;
        }

        /// <summary>
        /// Casts the same ray again and again, disabling each non-matching collider it hits so the
        /// next cast passes through. It stops when a collider with a T component is found, terrain
        /// is hit, nothing is hit, or maxIterations casts are used, and it re-enables every
        /// disabled collider before returning. Example with the default 4: hits on a crate, then a
        /// wall, then an object with T return that object after three casts, with the crate and
        /// wall re-enabled.
        /// </summary>
        public T RaycastWhileNotFound<T>(Ray ray, float dist, int maxIterations = 4)
        {
	        var iterations = maxIterations;
            RaycastHit hit;
            var hitColliders = new List<Collider>();
            while (iterations > 0)
            {
                if (RaycastIgnorePlayer(ray, out hit, dist))
                {
                    // Terrain ends the search with default(T), so objects beyond or under the
                    // ground are never reached.
                    if (hit.collider is TerrainCollider)
                    {
                        foreach (var coll in hitColliders)
                        {
                            coll.enabled = true;
                        }
                        return default(T);
                    }
                    var obj = hit.collider.gameObject.GetComponent<T>();
                    if (obj != null)
                    {
                        foreach (var coll in hitColliders)
                        {
                            coll.enabled = true;
                        }
                        return obj;
                    }
					hitColliders.Add(hit.collider);
                    // The collider is recorded before it is disabled, so every exit path can turn
                    // it back on.
                    hit.collider.enabled = false;
                }
                else
                {
                    foreach (var coll in hitColliders)
                    {
                        coll.enabled = true;
                    }
                    return default(T);
                }
                iterations--;
            }

            foreach (var coll in hitColliders)
            {
                coll.enabled = true;
            }

            return default(T);
        }

        // Клавиша взаимодейсвтия нажата.
		public void UseButtonClicked()
		{
			// A held grab takes priority: if the equipment controller ends a grab, this press does
			// nothing else.
			if (PlaceGrabItem())
			{
				return;
			}
			// In a car the use button gets the player out at the car's exit point.
			if (CarController != null)
			{
				ExitCar();
				return;
			}
			var cam = Camera.main;
			// Viewport point (0.5, 0.5) is the screen center, so the ray follows the crosshair out
			// to USE_OBJECT_DISTANCE.
			var center = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
			if (RaycastIgnorePlayer(center, out var hit, USE_OBJECT_DISTANCE))
			{
				if (hit.collider != null)
				{

					var workObject = hit.collider.gameObject;
					// Interactives win over items; an object with neither is ignored.
					if (TryUseObject(workObject))
					{
						return;
					}

					TryGetObject(workObject);
				}
			}
		}
		
		/// <summary>
		/// Adopts wItem only when nothing is tracked and sqrDistance is under 20 (about 4.47
		/// units), then refreshes the button. If an item is already tracked, the candidate is
		/// ignored and the tracked item is only dropped when its ItemHolder has gone null. Example:
		/// sqrDistance 16 (4 units) with nothing tracked selects wItem.
		/// </summary>
		public void UpdateNearWorldItem(float sqrDistance, WorldItem wItem)
		{
			if (NearWorldItem == null)
			{
				if (sqrDistance < 20.0f)
				{
					NearWorldItem = wItem;
					UpdateGetItemButton();
				}
			}
			else if(NearWorldItem.ItemHolder == null)
			{
				NearWorldItem = null;
				return;
			}
		}

		/// <summary>
		/// Returns whether a grabbed moveable object was placed and released.
		/// </summary>
		public bool PlaceMoveableObject()
		{
			if (_currentMoveableObj != null)
			{
				_currentMoveableObj.Place();
				_currentMoveableObj = null;
				return true;
			}
			return false;
		}

		bool PlaceGrabItem()
		{
			var equipmentController = _player.PlayerEquipmentController;
			if (equipmentController.StopGrabItem())
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Drops the tracked item once its squared distance exceeds 30 (about 5.48 units), which is
		/// wider than the 20 used to adopt it. It then refreshes the pick-up button on every call.
		/// </summary>
		public void UpdateGetItem()
		{
			if (NearWorldItem != null)
			{
				if (NearWorldItem.SqrDistToPlayer > 30)
				{
					NearWorldItem = null;
				}
			}

			UpdateGetItemButton();

		}

		/// <summary>
		/// Looks for IBaseInteractive on the object itself and otherwise uses what a
		/// BaseInteractiveReference on it returns; the result is null when neither is present.
		/// </summary>
		private IBaseInteractive GetInteractiveObject(GameObject mainGameObject)
		{
			var inter = mainGameObject.GetComponent<IBaseInteractive>();
			if (inter == null)
			{
				var refMain = mainGameObject.GetComponent<BaseInteractiveReference>();
				if (refMain != null)
				{
					inter = refMain.GetInteractive();
				}
			}
			return inter;
		}

		/// <summary>
		/// Returns true whenever an interactive is found, even if Use reports a failed skill check,
		/// so UseButtonClicked then skips pick-up. A failed check only shows a log message.
		/// </summary>
		bool TryUseObject(GameObject obj)
		{
			var interactive = GetInteractiveObject(obj);
			if (interactive != null)
			{
				CurrentUsableObject = interactive;
				var skillCheckPassed = interactive.Use(_player);
				CurrentUsableObject = null;
				
				if (!skillCheckPassed)
				{
					_player.PlayerUiController.ShowLogText(Localization.Get("ui-dont_have_skills_to_use"));
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true whenever the object has a WorldItem, whether or not the inventory accepted
		/// it. On success it logs the amount and name, clears NearWorldItem if it was this item,
		/// and removes the item from the world.
		/// </summary>
		bool TryGetObject(GameObject obj)
		{
			var wItem = obj.GetComponent<WorldItem>();
			if (wItem != null)
			{
				var itemHolder = wItem.ItemHolder;
				if (_player.InventoryController.PlayerInventory.AddItem(itemHolder))
				{
					var text = string.Format(Localization.Get("item_added_to_inventory"), itemHolder.Amount + " " + Localization.Get(itemHolder.Item.LocalizedName));
					_player.PlayerUiController.ShowLogText(text);

					if (NearWorldItem == wItem)
					{
						NearWorldItem = null;
					}
					// The spawn pool gets the first attempt at removal; the world objects creator
					// removes the item only when the pool reports it was not there.
					var isInSpawnPoint =
						_gameManager.LevelManager.SpawnPoolController.RemoveWorldItemFromPlacer(wItem);
					if (!isInSpawnPoint)
					{
						_gameManager.LevelManager.WorldObjectsCreator.RemoveWorldItem(wItem);
					}
				}

				return true;
			}

			return false;
		}

        /// <summary>
        /// About once a second, writes the name of what the crosshair points at into the center
        /// info text, and clears the text when nothing is hit. Between checks it only counts down.
        /// While Camera.main is null the timer keeps falling below zero, and the check runs on the
        /// first frame a camera exists.
        /// </summary>
        public void CheckRaycastTimer(float deltaTime)
        {
            if (_raycastTimer < 0 && Camera.main != null)
            {
                var cam = Camera.main;
	            var center = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
	            if (RaycastIgnorePlayer(center, out var hit, USE_OBJECT_DISTANCE))
                {
                    if (hit.collider != null)
                    {
                        // Cleared first so an object with none of the three components shows
                        // nothing. When an object has several, later checks overwrite earlier
                        // ones, so InventoryBox beats WorldItem, which beats ResourceProducer.
                        _player.PlayerUiController.SetCenterInfoText(string.Empty);

                        var producer = hit.collider.gameObject.GetComponent<ResourceProducer>();
                        if (producer != null)
                        {
                            _player.PlayerUiController.SetCenterInfoText(producer.ProducerType.ToString());
                        }

                        var worldItem = hit.collider.gameObject.GetComponent<WorldItem>();
                        if (worldItem != null)
                        {
                            // Falls back to the raw ItemType when the item has no localized name
                            // key.
                            _player.PlayerUiController.SetCenterInfoText(!string.IsNullOrEmpty(worldItem.ItemHolder.Item.LocalizedName) ? Localization.Get(worldItem.ItemHolder.Item.LocalizedName) : worldItem.ItemType);
                        }

                        var inventoryBox = hit.collider.gameObject.GetComponent<InventoryBox>();
                        if (inventoryBox != null)
                        {
                            _player.PlayerUiController.SetCenterInfoText(inventoryBox.Name);
                        }
                    }
                    else
                    {
                        _player.PlayerUiController.SetCenterInfoText(string.Empty);
                    }
                }
                else
                {
                    _player.PlayerUiController.SetCenterInfoText(string.Empty);
                }

                _raycastTimer = 1f;
            }
            else
            {
                _raycastTimer -= deltaTime;
            }
        }

        /// <summary>
        /// Every three seconds, tests the player's position against each zone collider's
        /// axis-aligned bounds rather than its exact shape. The first containing zone sets CanBuild
        /// false and shows the marker; if none contains the player, building is allowed and the
        /// marker is hidden.
        /// </summary>
        public void UpdateNoConstructionZone(float timeDelta)
        {
            _constructionZoneCheckTimer -= timeDelta;
            if (_constructionZoneCheckTimer <= 0f)
            {
                _constructionZoneCheckTimer = 3f;
                foreach (var coll in _noConstructionZoneColliders)
                {
                    if (coll.bounds.Contains(_player.CachedTransform.position))
                    {
                        CanBuild = false;
                        _player.PlayerUiController.EnableNoConstructionMarker(true);
                        return;
                    }
                }
                CanBuild = true;
                _player.PlayerUiController.EnableNoConstructionMarker(false);
            }
        }
        
       private void UpdateGetItemButton()
       {
           if (_player != null &&  _player.PlayerUiController != null)
           {
	           // Passes null when there is no tracked item or it has no ItemHolder.
	           _player.PlayerUiController.UpdateGetItemButton(NearWorldItem != null && NearWorldItem.ItemHolder != null ? NearWorldItem.ItemHolder.Item : null );
           }
       }
	    
        /// <summary>
        /// CarController must be set beforehand, since the seat comes from it. The player is
        /// parented to the seat at zero local offset, the camera pivot is reset, and the
        /// CharacterController is disabled before switching to car hands.
        /// </summary>
        public void EnterCar()
        {
	        var playerTransform = _player.transform;
	        playerTransform.parent = _player.WorldInteractionController.CarController.PlayerPlaceInCar.transform;
            playerTransform.localPosition = Vector3.zero;
            playerTransform.localRotation = Quaternion.identity;
            _player.PlayerMovementController.CameraPivot.localRotation = Quaternion.identity;
            _player.PlayerMovementController.CharacterController.enabled = false;
            _player.PlayerEquipmentController.SetCarHands();
        }

        /// <summary>
        /// Order matters: the player is unparented before being moved to the exit point in world
        /// space, and CarController is read for that point before being cleared. Re-enabling the
        /// CharacterController restores normal movement, and the previous equipment item comes
        /// back.
        /// </summary>
        public void ExitCar()
        {
	        _player.transform.parent = null;
            _player.transform.position = _player.WorldInteractionController.CarController.ExitPoint.transform.position;
	        _player.transform.localRotation = Quaternion.identity;
            _player.PlayerMovementController.CameraPivot.localRotation = Quaternion.identity;
            _player.PlayerMovementController.CharacterController.enabled = true;
            _player.WorldInteractionController.CarController = null;

            _player.PlayerEquipmentController.BackToPreviousItem();
        }

        public void SetUnderwaterMode(bool underWater)
        {
            // The looping sound starts or stops only on a real change of state, so repeated calls
            // with the same value do not restart it.
            if (underWater != _player.PlayerStatsController.IsUnderWater)
            {
                if (underWater)
                {
                    _gameManager.SoundManager.PlayGameFx("underwater_sounds", loop:true);
                }
                else
                {
                    _gameManager.SoundManager.StopGameFx("underwater_sounds");
                }
            }

            _player.PlayerStatsController.IsUnderWater = underWater;

            // Every call with true ejects the player from a car and calls UnderwaterOn; leaving
            // water only stops the sound.
            if (underWater)
            {
                if (_player.WorldInteractionController.CarController != null)
                {
                    ExitCar();
                }
                _player.PlayerEquipmentController.UnderwaterOn();
            }
        }
        
        /// <summary>
        /// Picks up NearWorldItem if the inventory accepts it, removes it from the world as
        /// TryGetObject does, and publishes OnPickupWorldItem with the item's first name. If the
        /// inventory refuses, the item stays tracked.
        /// </summary>
        public void GetItemFromGroundButtonClicked()
        {
			if(TutorialPickUpItemLock)
				return;
				
            if (NearWorldItem != null)
            {
                var itemHolder = NearWorldItem.ItemHolder;
                if (_player.InventoryController.PlayerInventory.AddItem(itemHolder))
                {
                    _player.PlayerUiController.ShowItemAddedText(itemHolder);
					var isInSpawnPoint =
						_gameManager.LevelManager.SpawnPoolController.RemoveWorldItemFromPlacer(NearWorldItem);
					if (!isInSpawnPoint)
					{
						_gameManager.LevelManager.WorldObjectsCreator.RemoveWorldItem(NearWorldItem);
					}
					
                    // Cleared only after removal, which still needs the reference.
                    NearWorldItem = null;

                    EventBus.Instance.Publish(Topic.OnPickupWorldItem, new PickupWorldItemMessage(itemHolder.Item.Names[0]));
                }
            }
        }

		/// <summary>
		/// Only while AutoAimMode is on and no target is held; the first candidate closer than
		/// squared 64 (8 units) becomes the target.
		/// </summary>
		public void UpdateNearAnimal(float sqrDistance, BasicLifeForm animal)
		{
			if (AutoAimMode)
			{
				if (NearAnimal == null)
				{
					if (sqrDistance < 8*8)
					{
						NearAnimal = animal;
					}
				}
			}
		}

		public void UpdateAutoAim()
		{
			if (AutoAimMode)
			{
				if (NearAnimal != null)
				{
					if (NearAnimal.SqrDistanceToPlayer > 10*10 || NearAnimal.Behaviour.CurrentState is BaseDeadState)
					{
						NearAnimal = null;
					}
				}
			}
		}

        /// <summary>
        /// Targets are cleaned up before the button refresh and the periodic checks, and the use
        /// button is handled last.
        /// </summary>
        public void ManualUpdate(float deltaTime)
        {
            UpdateAutoAim();
            UpdateGetItem();
            UpdateNoConstructionZone(deltaTime);
            CheckRaycastTimer(deltaTime);
			UpdateUseButton(deltaTime);
        }

		/// <summary>
		/// While the button is pressed, the fill grows toward 1 over one second; passing the
		/// threshold fires OnLongTap once and clears the pressed flag so it is not repeated. On a
		/// later unpressed frame, a hold time under the threshold counts as a tap; either way the
		/// fill and time reset. Example: a 0.4 s hold fills to 0.4 and runs UseButtonClicked on
		/// release, while a 1.2 s hold runs OnLongTap just past 1 s and no tap follows.
		/// </summary>
		private void UpdateUseButton(float deltaTime)
		{
			if (_useButtonPressed)
			{
				_useButtonPressTime += deltaTime;
				_player.PlayerUiController.GameScreenView.ActionButtons.UseButton.FillSprite.fillAmount = _useButtonPressTime/UseButtonPressTreshold;
				if (_useButtonPressTime > UseButtonPressTreshold)
				{
					OnLongTap();
					_player.PlayerUiController.GameScreenView.ActionButtons.UseButton.FillSprite.fillAmount = 0;
					_useButtonPressed = false;
				}
			}
			else
			{
				if (_useButtonPressTime > 0)
				{
					if (_useButtonPressTime < UseButtonPressTreshold)
					{
						UseButtonClicked();
					}
					_player.PlayerUiController.GameScreenView.ActionButtons.UseButton.FillSprite.fillAmount = 0;
					_useButtonPressTime = 0;
				}
			}
		}

		/// <summary>
		/// With a moveable already held, the long tap releases the equipment grab. Otherwise the
		/// object under the crosshair gets ByLongTapUse if it has ILongTapInteractive; failing
		/// that, an IMoveable that accepts Grab becomes the held object and is attached through the
		/// equipment controller.
		/// </summary>
		private void OnLongTap()
		{
			if (_currentMoveableObj != null)
			{
				PlaceGrabItem();
			}
			else
			{
				var cam = Camera.main;
				var center = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
				RaycastHit hit;
				if (RaycastIgnorePlayer(center, out hit, USE_OBJECT_DISTANCE))
				{
					if (hit.collider != null)
					{
						_player.PlayerUiController.SetCenterInfoText(string.Empty);
						var inter = hit.collider.gameObject.GetComponent<ILongTapInteractive>();
						if (inter != null)
						{
							inter.ByLongTapUse();
						}
						else
						{
							var go = hit.collider.gameObject;
							var moveable = hit.collider.gameObject.GetComponent<IMoveable>();
							if (moveable != null)
							{
								if (moveable.Grab(_player))
								{
									_currentMoveableObj = moveable;
									_player.PlayerEquipmentController.GrabItem(go);
								}
							}
						}
					}
				}
			}
		}

		public void ChangeUseButtonState(bool isPressed)
		{
			_useButtonPressed = isPressed;
		}
	}
}
