/*
 * Hand controller for the bow. Selecting it spawns the bow's in-hand prefab under the weapon
 * placer. Clicking attack starts a BowAttack action and subscribes to its OnAttackTime event. When
 * the event fires, one arrow is taken from the level's arrow pool and shot from the centre of the
 * camera view.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Hand controller of the bow.
    /// </summary>
    public class BowItemController : BaseItemController
    {
        /// <summary>
        /// Passed to arrow.Init as the arrow's speed.
        /// </summary>
        private const float ARROW_SPEED = 40f;

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            // The as cast gives null for an item that is not an ItemHandy, and reading
            // InHandPrefab then throws.
            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(
                (itemHolder.Item as ItemHandy).InHandPrefab, HandsController.WeaponPlacer);
            HandsController.SetAnimation(HandsAnimationType.Idle);
        }

        /// <summary>
        /// The arrow leaves at the action's release moment and hits with the bow's damage.
        /// </summary>
        public override void AttackClicked()
        {
            HandsController.SetAnimation(HandsAnimationType.Attack);
            // Each click makes a new action, and Init runs before the handler is attached to its
            // event.
            Player.CurrentPlayerAction = new BowAttack();
            Player.CurrentPlayerAction.Init();
            (Player.CurrentPlayerAction as BowAttack).OnAttackTime += OnBowAttack;
        }

        private void OnBowAttack()
        {
            // If the selection was cleared before the release moment, no arrow is fired.
            if (SelectedItem == null) return;

            // Viewport point (0.5, 0.5) is the centre of the camera view, so the arrow starts at
            // the camera and flies where the view is aimed.
            var ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            var arrow = GameManager.LevelManager.ArrowsPool.GetFreeArrow();
            // The arrow keeps the bow item, which it uses for its damage.
            arrow.BaseArrowItem = SelectedItem.Item;
            arrow.transform.position = ray.origin;
            arrow.Init(ARROW_SPEED, ray.direction);
        }
    }
}
