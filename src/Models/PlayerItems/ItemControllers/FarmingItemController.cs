/*
 * Handles farming items. Selecting one with a TemplatePrefab spawns that template at the carry
 * point and initialises its FarmingPlacementController with the player. A click creates the
 * farming object through WorldObjectsCreator at the template's position and rotation, but only
 * when the placement controller reports IsReady, and then consumes one item.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
	public class FarmingItemController : BaseItemController
	{
		public FarmingItemController() : base() { }

		protected override void OnControllerEnable()
		{
			base.OnControllerEnable();
			GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");
		}

		protected override void OnItemWasSelected(ItemHolder itemHolder)
		{
			ItemFarming itemFarming = itemHolder.Item as ItemFarming;

			// Items without a template get no in-hand object, and AttackClicked skips them by the
			// same test.
			if (itemFarming != null && !string.IsNullOrEmpty(itemFarming.TemplatePrefab))
			{
				HandsController.InstantiatedWeapon =
				GameResourcesManager.InstantiateFromReferenceScaleSaving(itemFarming.TemplatePrefab, Player.WorldInteractionController.CarryObjectPoint);
				HandsController.InstantiatedWeapon.GetComponent<FarmingPlacementController>().Init(Player);
			}
		}

		public override void AttackClicked()
		{
			base.AttackClicked();
			ItemFarming itemFarming = SelectedItem.Item as ItemFarming;
			if (itemFarming != null && !string.IsNullOrEmpty(itemFarming.TemplatePrefab) &&
				HandsController.InstantiatedWeapon.GetComponent<FarmingPlacementController>().IsReady)
			{
				CreateFarmingGroundObject(itemFarming, HandsController.InstantiatedWeapon);
			}
		}

		private void CreateFarmingGroundObject(ItemBase item, GameObject referenceObj)
		{
			// The rotation is passed as Euler angles; the item is cast to ItemGroundPlaced for the
			// creator.
			GameManager.LevelManager.WorldObjectsCreator.CreateFarmingObject(item as ItemGroundPlaced,
			referenceObj.transform.position, referenceObj.transform.rotation.eulerAngles);
			ReduceItemAmount(1);
		}
	}
}
