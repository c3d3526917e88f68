using System.Collections.Generic;
using Assets.Scripts.UI.GameUi.Craft;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Repair bench UI: the well's panel (item in, item out, start and stop) plus the resources
    /// that the repair takes.
    /// </summary>
    public class RepairbenchPanel : WellPanel
    {
        public CraftRecipeView RecipeView;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            RecipeView.Initialize(GameManager);
        }

        /// <summary>
        /// Shows the resources of the repair; null clears the list.
        /// </summary>
        public void ShowRecipe(Dictionary<string, int> recipe)
        {
            RecipeView.SetItemRecipe(recipe ?? new Dictionary<string, int>(), 1);
        }
    }
}
