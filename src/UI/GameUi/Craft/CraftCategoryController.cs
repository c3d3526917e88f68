using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Craft
{
    /// <summary>
    /// Category tab of the craft panel, coloured by the panel's active and inactive colours.
    /// </summary>
    public class CraftCategoryController : MonoBehaviour
    {
        public CraftCategory Category;
        public UISprite Background;

        private CraftPanel _craftPanel;

        public void Initialize(CraftPanel craftPanel)
        {
            _craftPanel = craftPanel;
        }

        public void Select(bool selected)
        {
            Background.color = selected ? _craftPanel.CategoryActiveColor : _craftPanel.CategoryInactiveColor;
        }
    }
}
