/*
 * Handles empty hands: it clears the selected item on initialisation, shows the simple HUD, and
 * plays the attack animation on each click after the base handling.
 */
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;
using Assets.Scripts.Controllers.MainManagers;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
	public class EmptyItemController : BaseItemController
	{
		public EmptyItemController() : base() { }

		protected override void OnControllerInitialize ()
		{
			base.OnControllerInitialize ();
			SelectedItem = null;
		}

		protected override void OnControllerEnable()
		{
			base.OnControllerEnable();
			GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");
		}

		public override void AttackClicked()
		{
			base.AttackClicked();
			HandsController.SetAnimation(HandsAnimationType.Attack);
		}
	}
}
