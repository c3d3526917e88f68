/*
 * Marks the player as inside or outside a bunker when the player crosses the trigger; an enter
 * trigger hides the global light and an exit trigger turns it back on.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.Bunker
{
	public class BunkerEnterTrigger : MonoBehaviour
	{
		public bool IsEnterTrigger;

		private void OnTriggerEnter(Collider other)
		{
			var playerController = other.gameObject.GetComponent<PlayerViewController>();
			if (playerController != null)
			{
				playerController.PlayerCameraFxController.ScreenEffects.GlobalLight.SetActive(!IsEnterTrigger);
				playerController.PlayerMovementController.InBunker = IsEnterTrigger;
			}
		}
	}
}
