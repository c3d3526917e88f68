using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// A container in the world (crate, corpse, car trunk) with one inventory of MaxSlots slots
    /// that starts with InitialItems (item name to amount).
    /// </summary>
    public class InventoryBox : MonoBehaviour, IBaseInteractive, IInventoryThing
    {
        public int MaxSlots;
        public string Name;
        public bool Unmoveable;
        public bool Undestroyable;

        public Dictionary<string, int> InitialItems { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        protected Inventory _inventory;
        protected GameManager _gameManager;

        public virtual void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;
            SpawnInventory(true);
        }

        /// <summary>
        /// Adds InitialItems to the inventory; newInventory first replaces it with an empty one of
        /// MaxSlots slots.
        /// </summary>
        public void SpawnInventory(bool newInventory = false)
        {
            if (newInventory || _inventory == null)
            {
                _inventory = new Inventory();
                _inventory.Init(MaxSlots);
            }

            if (InitialItems == null)
            {
                return;
            }

            foreach (var item in InitialItems)
            {
                _inventory.AddItemsPack(FactoryManager.ItemBasePool.GetItem(item.Key), item.Value);
            }
        }

        /// <summary>
        /// Opens the player panel with this box's slots beside the bag.
        /// </summary>
        public virtual bool Use(PlayerViewController pvc = null)
        {
            _gameManager.LevelManager.Player.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(
                new Dictionary<string, object> {{"inventory_box_panel", _inventory}});
            EventBus.Instance.Publish(Topic.OnInventoryBoxOpen, new OpenInventoryBoxMessage(this));
            return true;
        }

        public List<Inventory> GetInventoryList()
        {
            return new List<Inventory> {_inventory};
        }

        public void SetInventoryList(List<Inventory> inventoryList)
        {
            _inventory = inventoryList[0];
        }
    }
}
