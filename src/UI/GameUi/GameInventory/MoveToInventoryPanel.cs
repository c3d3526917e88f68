/*
 * Lets the player choose how many items of a stack to move from one slot view into another, then
 * moves them. SetData must run before any button is used, because it stores both slot views and
 * starts the amount at the whole stack. Plus and minus step the amount by one, kept between 1 and
 * the source stack size. OK puts a new holder in the target slot, subtracts the amount from the
 * source, notifies and redraws both sides, and hides the panel.
 */
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Models;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Picks how many items of a stack move from a slot of another inventory into an empty slot.
    /// </summary>
    public class MoveToInventoryPanel : UiBasePanelView
    {
        public UILabel AmountLabel;
        public GameObject PlusButton;
        public GameObject MinusButton;
        public GameObject OkButton;

        private InventorySlotViewController _from;
        private InventorySlotViewController _to;
        private int _amount;

        protected override void OnInitialize()
        {
            UIEventListener.Get(PlusButton).onClick += PlusClicked;
            UIEventListener.Get(MinusButton).onClick += MinusClicked;
            UIEventListener.Get(OkButton).onClick += OkClicked;
        }

        public void SetData(InventorySlotViewController from, InventorySlotViewController to)
        {
            _from = from;
            _to = to;
            SetAmount(from.ItemHolder.Amount);
        }

        private void SetAmount(int amount)
        {
            // The amount stays between 1 and the current stack size. With a stack of 5, plus at 5
            // stays 5 and minus at 1 stays 1. System.Math.Clamp throws if the stack's Amount is
            // below 1, because the minimum would then exceed the maximum.
            _amount = System.Math.Clamp(amount, 1, _from.ItemHolder.Amount);
            AmountLabel.text = _amount.ToString();
        }

        private void PlusClicked(GameObject go)
        {
            SetAmount(_amount + 1);
        }

        private void MinusClicked(GameObject go)
        {
            SetAmount(_amount - 1);
        }

        private void OkClicked(GameObject go)
        {
            var source = _from.ItemHolder;
            // A loot message is published only when the target belongs to the player's inventory.
            // It carries the item's first name and the moved amount.
            if (_to.InventorySlot.BaseInventory.PlayerInventory)
            {
                EventBus.Instance.Publish(Topic.OnLootItem, new LootItemMessage(source.Item.Names[0], _amount));
            }

            // The target slot view is given a fresh holder with _amount items, built from the
            // source's item and condition.
            _to.ItemHolder = FactoryManager.ItemHolderFactory.CreateItemHolder(source.Item, _amount, source.Condition);
            source.Amount -= _amount;
            // Moving the whole stack drops the source to 0, so the emptied holder is removed from
            // its inventory.
            if (source.Amount <= 0)
            {
                _from.InventorySlot.BaseInventory.Remove(source);
            }

            // Source and target may belong to different inventories, so each side is notified and
            // redrawn separately.
            _from.InventorySlot.BaseInventory.NotifyInventoryChanged();
            _to.InventorySlot.BaseInventory.NotifyInventoryChanged();
            _from.UpdateView();
            _to.UpdateView();
            Hide();
        }
    }
}
