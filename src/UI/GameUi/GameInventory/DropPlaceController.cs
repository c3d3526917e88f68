using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Drops items into the world as world items.
    /// </summary>
    public class DropPlaceController : MonoBehaviour
    {
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Vector3.zero drops the item in front of the player.
        /// </summary>
        public void CreateWorldObject(ItemHolder itemHolder, Vector3 position)
        {
            if (position == Vector3.zero)
            {
                var playerTransform = _gameManager.LevelManager.Player.CachedTransform;
                position = playerTransform.position + playerTransform.forward;
            }

            _gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(itemHolder, position, Vector3.zero);
        }

        /// <summary>
        /// A slot dragged onto the drop place: its item leaves the inventory for the world.
        /// </summary>
        private void OnDrop(GameObject go)
        {
            var slotView = go.GetComponent<InventorySlotViewController>();
            if (slotView != null && slotView.ItemHolder != null)
            {
                var itemHolder = slotView.ItemHolder;
                slotView.InventorySlot.BaseInventory.Remove(itemHolder);
                slotView.UpdateView();
                CreateWorldObject(itemHolder, Vector3.zero);
            }
        }

        /// <summary>
        /// Drops the ingredients of the item's recipe, e.g. when a construction is destroyed.
        /// </summary>
        public void CreateWorldObjectsFromRecipe(ItemBase item, Vector3 position)
        {
            foreach (var resource in item.Recipe)
            {
                CreateWorldObject(FactoryManager.ItemHolderFactory.GetItem(resource.Key, resource.Value), position);
            }
        }
    }
}
