/*
 * Fills one ingredient row of a recipe with its icon, localized name, the amount needed and the
 * amount held, and colours the needed amount by whether the inventory covers it.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Craft
{
    public class CraftRecipeItemView : MonoBehaviour
    {
        public UISprite ItemIcon;
        public UILabel AmountLabel;
        public UILabel AmountInInventoryLabel;
        public UILabel ItemNameLabel;

        private Color _canCraftColor = new Color(0f, 0.8f, 0.2f, 1f);
        private Color _cannotCraftColor = new Color(0.8f, 0.1f, 0.1f, 1f);

        public void SetItem(ItemBase item, int amount, int amountInInventory)
        {
            ItemIcon.spriteName = item.Icon;
            GameHelper.SetSpriteSizeByHeight(ItemIcon, 120, 120);

            ItemNameLabel.text = Localization.Get(item.LocalizedName);
            AmountLabel.text = "x" + amount;
            AmountInInventoryLabel.text = "(" + amountInInventory + ")";

            // Red only when more is needed than held: needing 4 with 3 held shows red, while
            // needing 3 with 3 held shows green.
            AmountLabel.color = amount > amountInInventory ? _cannotCraftColor : _canCraftColor;
        }
    }
}
