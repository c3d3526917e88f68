/*
 * Panel for a blood clearing station that shows one inventory in a slots panel. Its start button
 * click is forwarded to whatever callback the owner stores in StartAction. SetInventories binds
 * and redraws the inventory, and OnUpdate passes frame time to the slots panel so it can redraw
 * when the inventory is flagged as changed.
 */
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.UI.UiBaseControllers;
using System;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class BloodClearingStationPanel : UiBasePanelView
    {
        public InventorySlotsPanel BloodInventoryPanel;
        public GameObject StartBloodClearingButton;

        public Action StartAction;

        protected override void OnInitialize()
        {
            UIEventListener.Get(StartBloodClearingButton).onClick += StartBloodClearing;
            BloodInventoryPanel.Init(GameManager);
        }

        public void SetInventories(Inventory bloodInventory)
        {
            BloodInventoryPanel.SetInventory(bloodInventory);
            BloodInventoryPanel.Refresh();
        }

        private void StartBloodClearing(GameObject go)
        {
            // While StartAction is unset, the start button does nothing.
            if (StartAction != null)
            {
                StartAction();
            }
        }

        public void Refresh()
        {
            BloodInventoryPanel.Refresh();
        }

        public override void OnUpdate(float deltaTime)
        {
            if (BloodInventoryPanel != null)
            {
                BloodInventoryPanel.OnUpdate(deltaTime);
            }
        }
    }
}
