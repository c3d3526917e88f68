using System.Collections.Generic;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// The player's inventory screen: bag, equipment, item info, and the child panels opened
    /// with it (craft, converters, fuel tank...).
    /// </summary>
    public class PlayerPanel : UiBasePanelView
    {
        public InventorySlotsPanel BagInventorySlotsPanel;

        public EquipmentPanel EquipmentPanel;

        public SelectedItemInfoWidget SelectedItemInfoWidget;

        public GameObject RootForChildPanels;

        /// <summary>
        /// Shows the panel with the child panel that the parameters name and returns that child.
        /// </summary>
        public UiBasePanelView ShowWithParams(Dictionary<string, object> parameters)
        {
            throw new System.NotImplementedException();
        }
    }
}
