/*
 * Builds the player's inventory and calls its Init once in the constructor, so PlayerInventory is
 * ready as soon as the controller exists.
 */
using Assets.Scripts.Controllers.InventoryData;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerInventoryController
    {
		public PlayerInventory PlayerInventory;
		
		private GameManager _gameManager;
		private PlayerViewController _player;

		public PlayerInventoryController(GameManager gameManager)
        {
			_gameManager = gameManager;
			_player = gameManager.LevelManager.Player;

			PlayerInventory = new PlayerInventory();
			PlayerInventory.Init();
		}
    }
}
