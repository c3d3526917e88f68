/*
 * Carries an existing world object. SetGrabbedItem attaches a GroundPlacementRuntimePlaceSelector
 * to the object and disables its collider. Rotate and grid clicks are forwarded to that selector,
 * and the grid state is remembered across grabs. Both a click and disabling the controller run
 * PlaceGrabbedItem, which removes the selector, re-enables the collider and asks the world
 * interaction controller to place the moveable object.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
	/// <summary>
	/// КОНТРОЛЛЕР ДЛЯ ОТОБРАЖЕНИЯ И ПЕРЕМЕЩЕНИЯ ОБЪЕКТОВ, ПОКА ОБЪЕКТ ОТОБРАЖАЕТСЯ, ЕГО НЕЛЬЗЯ УНИЧТЧОЖИТЬ
	/// </summary>
	public class GrabItemController : BaseItemController
	{
		private GroundPlacementRuntimePlaceSelector _groundPlacementRuntimePlaceSelector;
		private Collider _grabbedItemCollider;
		/// <summary>
		/// Starts true and persists between grabs, so a new grab reuses the last grid choice.
		/// </summary>
		private bool _gridModeState = true;

		public GrabItemController() : base() { }

		protected override void OnControllerEnable()
		{
			base.OnControllerEnable();
			GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Groundplaced");
		}

		protected override void OnControllerDisable()
		{
			PlaceGrabbedItem();
		}

		public override void AttackClicked()
		{
			base.AttackClicked();
			PlaceGrabbedItem();
			Player.PlayerEquipmentController.SetEmptyHands();
		}

		public void SetGrabbedItem(Transform grabbedTransform)
		{
			_grabbedItemCollider = grabbedTransform.GetComponent<Collider>();

			_groundPlacementRuntimePlaceSelector = grabbedTransform.gameObject.AddComponent<GroundPlacementRuntimePlaceSelector>();
			// Gives the pivot's height above the bottom of the collider bounds. Example: pivot y
			// 1.0, bounds centre 1.5 and height 2 give 1.0 - 1.5 + 1 = 0.5.
			_groundPlacementRuntimePlaceSelector.ObjectHeight = (grabbedTransform.position.y - _grabbedItemCollider.bounds.center.y) + _grabbedItemCollider.bounds.size.y/2f;
			_groundPlacementRuntimePlaceSelector.Init(Player);
			_groundPlacementRuntimePlaceSelector.SetGridMode(_gridModeState);
			//op-331  Ускоренный фикс подсветки
			_groundPlacementRuntimePlaceSelector.ChangeMaterialColor = false;

			if (_grabbedItemCollider != null)
			{
				_grabbedItemCollider.enabled = false;
			}
		}

		public override void RotateClicked()
		{
			base.RotateClicked();
			if (_groundPlacementRuntimePlaceSelector != null)
			{
				// Each click turns the template by 15 degrees.
				_groundPlacementRuntimePlaceSelector.RotateTemplate(15f);
			}
		}
		//op-331  Ускоренный фикс подсветки
		public override void GridClicked(bool state)
		{
			base.GridClicked(state);
			_gridModeState = state;
			if (_groundPlacementRuntimePlaceSelector != null)
			{
				_groundPlacementRuntimePlaceSelector.SetGridMode(_gridModeState);
			}
		}

		private void PlaceGrabbedItem()
		{
			// Only the hands' reference is cleared; the carried object itself is not destroyed
			// here.
			HandsController.InstantiatedWeapon = null;

			// The fields are nulled after cleanup, so a repeated call skips this part.
			if (_groundPlacementRuntimePlaceSelector != null)
			{
				Object.Destroy(_groundPlacementRuntimePlaceSelector);
				_groundPlacementRuntimePlaceSelector = null;
			}
			if (_grabbedItemCollider != null)
			{
				_grabbedItemCollider.enabled = true;
				_grabbedItemCollider = null;
			}

			Controllers.Characters.PlayerControllers.PlayerWorldInteractionController worldInteractionController = GameManager.LevelManager.Player.WorldInteractionController;
			if(worldInteractionController != null)
			worldInteractionController.PlaceMoveableObject();
		}
	}
}
