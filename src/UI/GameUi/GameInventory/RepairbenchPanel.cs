using System.Collections.Generic;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Repair bench UI: the well's panel (item in, item out, start and stop) plus the resources
    /// that the repair takes.
    /// </summary>
    public class RepairbenchPanel : WellPanel
    {
        /// <summary>
        /// Shows the resources of the repair; null clears the list.
        /// </summary>
        public void ShowRecipe(Dictionary<string, int> recipe)
        {
            throw new System.NotImplementedException();
        }
    }
}
