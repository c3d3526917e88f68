/*
 * Lets the player preview and place ground-placed items. On selection, a template prefab is
 * instantiated at the carry point, and its GroundPlacementRuntimePlaceSelector is initialized with
 * the player and the stored grid mode. Rotate and grid input are passed to that selector. An
 * attack creates the world object at the template's position and rotation when the selector allows
 * it, removes one item and publishes OnPlaceItem. The grid mode is kept in this controller, so it
 * carries over to the next template.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public class GroundplacedItemController : BaseItemController
    {
        #region Fields

        /// <summary>
        /// Set only when a non-farming item with a template prefab is selected, and null before
        /// that, which is why rotate and grid input check it.
        /// </summary>
        private GroundPlacementRuntimePlaceSelector _groundPlacementRuntimePlaceSelector;
        /// <summary>
        /// Starts on and survives item changes, so each new template is created with the last mode
        /// chosen through GridClicked.
        /// </summary>
        private bool _gridModeState = true;

        #endregion

        #region Methods

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Groundplaced");
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            var templateObj = itemHolder.Item as ItemGroundPlaced;

            // Farming items are left out here because the equipment controller routes them to
            // their own controller; items with no template prefab get no preview and no selector.
            if (!string.IsNullOrEmpty(templateObj.TemplatePrefab) && !(templateObj is ItemFarming))
            {
                HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(
                    templateObj.TemplatePrefab, Player.WorldInteractionController.CarryObjectPoint);

                _groundPlacementRuntimePlaceSelector =
                    HandsController.InstantiatedWeapon.GetComponent<GroundPlacementRuntimePlaceSelector>();

                _groundPlacementRuntimePlaceSelector.Init(Player);

                _groundPlacementRuntimePlaceSelector.SetGridMode(_gridModeState);
            }
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            var groundPlacedObj = SelectedItem.Item as ItemGroundPlaced;

            if (!string.IsNullOrEmpty(groundPlacedObj.TemplatePrefab))
            {
                // Placement happens only where the selector reports a valid spot; otherwise the
                // click does nothing beyond the base handling.
                if (_groundPlacementRuntimePlaceSelector.CanPlaceHere())
                {
                    CreateBaseGroundObject(groundPlacedObj, _groundPlacementRuntimePlaceSelector.gameObject);

                    EventBus.Instance.Publish(Topic.OnPlaceItem,
                        new PlaceItemMessage(groundPlacedObj.Names[0]));
                }
            }
        }

        public override void RotateClicked()
        {
            base.RotateClicked();

            if (_groundPlacementRuntimePlaceSelector != null)
            {
                _groundPlacementRuntimePlaceSelector.RotateTemplate(15);
            }
        }

        public override void GridClicked(bool state)
        {
            base.GridClicked(state);

            _gridModeState = state;

            if (_groundPlacementRuntimePlaceSelector != null)
            {
                _groundPlacementRuntimePlaceSelector.SetGridMode(_gridModeState);
            }
        }

        private void CreateBaseGroundObject(ItemBase item, GameObject referenceObj)
        {
            // The new object copies the template's world position and Euler rotation, so it
            // appears where the preview stood; one unit is then removed from the stack.
            GameManager.LevelManager.WorldObjectsCreator.CreateGroundPlacementObject(item as ItemGroundPlaced,
                referenceObj.transform.position, referenceObj.transform.rotation.eulerAngles);

            ReduceItemAmount(1);
        }

        #endregion
    }
}
