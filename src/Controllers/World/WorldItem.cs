using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// An item lying in the world that the player can pick up.
    /// </summary>
    public class WorldItem : MonoBehaviour
    {
        public string ItemType;

        public ItemHolder ItemHolder { get; set; }
        public float SqrDistToPlayer { get; set; }

        private GameManager _gameManager;

        public void Init(GameManager gameManager, ItemHolder itemHolder)
        {
            _gameManager = gameManager;
            ItemHolder = itemHolder;
            ItemType = itemHolder.Item.Names[0];
        }

        /// <summary>
        /// Offers itself to the player as the nearest item to pick up.
        /// </summary>
        private void Update()
        {
            var player = _gameManager != null ? _gameManager.LevelManager.Player : null;
            if (player != null && player.Initialized)
            {
                SqrDistToPlayer = (transform.position - player.CachedTransform.position).sqrMagnitude;
                player.WorldInteractionController.UpdateNearWorldItem(SqrDistToPlayer, this);
            }
        }
    }
}
