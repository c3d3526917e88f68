/*
 * Visual copy of a slot's item that follows the pointer during a drag. Init copies the icon from
 * the slot's placed item, and the amount only when the item is stackable. It then resizes the
 * sprite, passing its own current height as both size arguments.
 */
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.UI.UiHelpScripts;

using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class InventoryDraggableItem : MonoBehaviour
    {
        public Transform CachedTransform { get; private set; }
        public UISprite  IconSprite;
        public UILabel   ItemAmountLabel;

        public void Init(InventorySlot inventorySlot)
        {
            // Init needs a slot that holds an item; the drag code only creates this copy for
            // non-empty slots.
            var itemHolder = inventorySlot.PlacedItem;
            if (itemHolder.Item.IsStackable)
            {
                ItemAmountLabel.text = itemHolder.Amount.ToString();
            }
            else
            {
                ItemAmountLabel.text = string.Empty;
            }
            IconSprite.spriteName = itemHolder.Item.Icon;
            GameHelper.SetSpriteSizeByHeight(IconSprite, IconSprite.height, IconSprite.height);
        }
    }
}
