/*
 * Panel for a fuel tank. Two inventory panels show the tank's source and destination inventories,
 * and a popup lists all control unit ids so the tank can be linked to one. SetDataContext binds
 * the tank, rebuilds the list, preselects the tank's current unit and refreshes both inventory
 * panels. OnUpdate forwards each frame's time to the inventory panels.
 */
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.Controllers.World.Technics;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Electricity
{
    public class FuelTankPanel : UiBasePanelView
    {
        public InventorySlotsPanel SourceInventoryPanel;
        public InventorySlotsPanel DestinationInventoryPanel;

        public UIPopupList PopupList;
        public UILabel SelectedItemLabel;

        private ElectricityManager _manager;
        private FuelTankInteractive _fuelTankInteractive;

        /// <summary>
        /// Set while the popup list is rebuilt, so the first onChange after it does not relink the
        /// tank.
        /// </summary>
        private bool _refreshListFlag;

        protected override void OnInitialize()
        {
            EventDelegate.Set(PopupList.onChange, OnSelectionChanged);
            SourceInventoryPanel.Init(GameManager, null);
            DestinationInventoryPanel.Init(GameManager, null);
        }

        public void SetDataContext(FuelTankInteractive dataContext, ElectricityManager manager)
        {
            _fuelTankInteractive = dataContext;
            _manager = manager;

            RefreshList();

            // An unlinked tank clears the label and the value of the tank shown before.
            if (_fuelTankInteractive.ParentEcu != null && PopupList.items.Contains(_fuelTankInteractive.ParentEcu.Id))
            {
                // Localization is turned off on the label so the raw unit id stays visible.
                SelectedItemLabel.GetComponent<UILocalize>().enabled = false;
                SelectedItemLabel.text = _fuelTankInteractive.ParentEcu.Id;
                PopupList.value = _fuelTankInteractive.ParentEcu.Id;
            }
            else
            {
                SelectedItemLabel.text = PopupList.value = null;
            }
            // Ends the suppression even if setting the value raised no onChange, so the user's
            // next pick is handled.
            _refreshListFlag = false;

            // The inventories must be bound before the refresh below, so the panels draw this
            // tank's contents.
            SetInventories();

            _fuelTankInteractive.SourceInventory.ChangedAndNeedsRefresh = true;
            _fuelTankInteractive.DestinationInventory.ChangedAndNeedsRefresh = true;
            Refresh();
        }

        public void SetInventories()
        {
            SourceInventoryPanel.SetInventory(_fuelTankInteractive.SourceInventory);
            DestinationInventoryPanel.SetInventory(_fuelTankInteractive.DestinationInventory);
        }

        public void Refresh()
        {
            SourceInventoryPanel.Refresh();
            DestinationInventoryPanel.Refresh();
        }

        private void OnSelectionChanged()
        {
            if (_refreshListFlag)
            {
                _refreshListFlag = false;
                return;
            }

            // Reselecting the unit already shown, or choosing an id with no matching unit, leaves
            // the tank unchanged.
            if (SelectedItemLabel.text != PopupList.value)
            {
                var ecu = _manager.GetEcuById(PopupList.value);
                if (ecu != null)
                {
                    SelectedItemLabel.text = PopupList.value;
                    _fuelTankInteractive.OnEcuChanged(ecu);
                }
            }
        }

        private void RefreshList()
        {
            _refreshListFlag = true;
            PopupList.items.Clear();
            var ecus = _manager.ControlUnits;
            foreach (var item in ecus)
            {
                PopupList.items.Add(item.Key);
            }
        }

        /// <summary>
        /// The tank's inventory panels are driven from here, each only if it is assigned.
        /// </summary>
        public override void OnUpdate(float deltaTime)
        {
            if (SourceInventoryPanel != null)
            {
                SourceInventoryPanel.OnUpdate(deltaTime);
            }
            if (DestinationInventoryPanel != null)
            {
                DestinationInventoryPanel.OnUpdate(deltaTime);
            }
        }
    }
}
