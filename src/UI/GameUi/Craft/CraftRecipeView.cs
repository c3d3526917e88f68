/*
 * Lists a recipe's ingredients using a fixed set of row views, one row per dictionary entry, each
 * showing the total needed and the player's inventory count.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.UI.GameUi.HUD;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Craft
{
    public class CraftRecipeView : UiBaseWidget
    {
        public List<CraftRecipeItemView> RecipeItemViewList;

        protected override void OnInitialize()
        {
            foreach (var recipeItem in RecipeItemViewList)
            {
                recipeItem.gameObject.SetActive(false);
            }
        }

        public void SetItemRecipe(Dictionary<string, int> recipeDictionary, int itemCraftAmount)
        {
            int index = 0;

            // Every row is hidden first, so rows left over from a longer previous recipe do not
            // remain visible.
            foreach (var recipeItem in RecipeItemViewList)
            {
                recipeItem.gameObject.SetActive(false);
            }

            foreach (var kvp in recipeDictionary)
            {
                int amountResourceToCraft = kvp.Value;
                int amountInInventory = GameManager.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName(kvp.Key);

                var item = FactoryManager.ItemBasePool.GetItem(kvp.Key);

                if (RecipeItemViewList.Count > index)
                {
                    // The needed amount scales with how many are crafted: 2 per craft times 3
                    // shows x6. Entries beyond the last row view are not shown.
                    RecipeItemViewList[index].SetItem(item, amountResourceToCraft * itemCraftAmount, amountInInventory);
                    RecipeItemViewList[index].gameObject.SetActive(true);
                }

                ++index;

            }
        }
    }
}
