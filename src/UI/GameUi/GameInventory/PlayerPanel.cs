/*
 * The player's inventory screen. When shown it switches the HUD to inventory mode, locks player
 * movement and refreshes the bag and equipment views; when closed it undoes these and clears the
 * item info. Child panels such as converters, fuel tanks or boxes are instantiated the first time
 * their name is requested and are cached by that name. ShowWithParams picks one of them from a
 * parameter dictionary, sets it up and shows it with the screen. Opening and closing are announced
 * on the event bus, and per-frame updates reach the bag and only the child panels that are
 * currently shown.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.Electricity;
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

        public GameObject CloseButton;

        /// <summary>
        /// Child panels are made once by name and kept.
        /// </summary>
        private readonly Dictionary<string, UiBasePanelView> _childPanels = new Dictionary<string, UiBasePanelView>();

        protected override void OnInitialize()
        {
            BagInventorySlotsPanel.Init(GameManager);
            // The bag panel is bound once, at initialization, so the player's inventory controller
            // must already exist when Init runs.
            BagInventorySlotsPanel.SetInventory(Player.InventoryController.PlayerInventory.BagInventory);
            EquipmentPanel.Init(GameManager);
            SelectedItemInfoWidget.Initialize(GameManager);
            // Starts with no selected slot, so the info widget shows nothing until a slot is
            // picked.
            SelectedItemInfoWidget.SetInventorySlot(null);
            UIEventListener.Get(CloseButton).onClick += go => Close();
            // The panel starts hidden; only Show or ShowWithParams opens it.
            Hide();
        }

        protected override void OnShow()
        {
            // Every cached child is hidden on each show, so a child from an earlier opening does
            // not reappear. ShowWithParams calls Show first and then shows only the child it
            // needs.
            foreach (var childPanel in _childPanels.Values)
            {
                childPanel.Hide();
            }

            // Switching only when the mode differs keeps the remembered previous mode intact if
            // the panel is shown again while already in HUD_Inventory. Without this check the
            // previous mode would become HUD_Inventory itself, and OnClose would return to it.
            Player.PlayerUiController.GameScreenView.SetScreenModeIfItsNotEqualsCurrent("HUD_Inventory");
            Player.LockMovement(true);
            BagInventorySlotsPanel.Refresh();
            EquipmentPanel.UpdateEquipmentView();
            EventBus.Instance.Publish(Topic.OnOpenInventory, new EmptyMessage(Topic.OnOpenInventory));
        }

        public override void OnClose()
        {
            SelectedItemInfoWidget.SetInventorySlot(null);
            // Returns to whatever mode was current before the inventory opened.
            Player.PlayerUiController.GameScreenView.SwitchToPreviousScreenMode();
            Player.LockMovement(false);
            EventBus.Instance.Publish(Topic.OnCloseInventory, new EmptyMessage(Topic.OnCloseInventory));
        }

        public override void OnUpdate(float deltaTime)
        {
            // The bag is updated every frame; child panels are updated only while shown.
            BagInventorySlotsPanel.OnUpdate(deltaTime);
            foreach (var childPanel in _childPanels.Values)
            {
                if (childPanel.IsShown)
                {
                    childPanel.OnUpdate(deltaTime);
                }
            }
        }

        /// <summary>
        /// Shows the panel with the child panel that the parameters name and returns that child.
        /// </summary>
        public UiBasePanelView ShowWithParams(Dictionary<string, object> parameters)
        {
            Show();
            UiBasePanelView childPanel = null;
            // Only the first matching key is used, checked in this order. The convert and fuel
            // tank entries hold the prefab name as their value. The blood station and box panels
            // use fixed names and hold the inventory as their value.
            if (parameters.ContainsKey("item_convert_panel"))
            {
                var convertPanel = GetChildPanel((string)parameters["item_convert_panel"]) as ItemConvertPanel;
                // A missing "startable_object" key throws KeyNotFoundException. A prefab whose
                // panel is not an ItemConvertPanel gives null from the cast, so this call then
                // throws.
                convertPanel.SetConverterObject((IStartable)parameters["startable_object"]);
                childPanel = convertPanel;
            }
            else if (parameters.ContainsKey("blood_clearing_station_panel"))
            {
                var bloodPanel = GetChildPanel("BloodClearingStationPanel") as BloodClearingStationPanel;
                bloodPanel.SetInventories((Inventory)parameters["blood_clearing_station_panel"]);
                childPanel = bloodPanel;
            }
            else if (parameters.ContainsKey("fuel_tank_panel"))
            {
                // The "model" key must hold the fuel tank; its ElectricityManager is passed along
                // with it.
                var fuelTank = (FuelTankInteractive)parameters["model"];
                var fuelTankPanel = GetChildPanel((string)parameters["fuel_tank_panel"]) as FuelTankPanel;
                fuelTankPanel.SetDataContext(fuelTank, fuelTank.ElectricityManager);
                childPanel = fuelTankPanel;
            }
            else if (parameters.ContainsKey("inventory_box_panel"))
            {
                var boxPanel = GetChildPanel("InventoryBoxPanel") as InventorySlotsPanel;
                boxPanel.SetInventory((Inventory)parameters["inventory_box_panel"]);
                boxPanel.Refresh();
                childPanel = boxPanel;
            }

            // With no known key, only the player panel is shown and null is returned.
            if (childPanel != null)
            {
                childPanel.Show();
            }

            return childPanel;
        }

        private UiBasePanelView GetChildPanel(string panelName)
        {
            UiBasePanelView childPanel;
            // The first request for a name instantiates that prefab under RootForChildPanels,
            // initializes it with the game manager and caches it. Later requests with the same
            // name reuse that instance.
            if (!_childPanels.TryGetValue(panelName, out childPanel))
            {
                childPanel = GameResourcesManager.AddChildFromReference(RootForChildPanels, panelName)
                    .GetComponent<UiBasePanelView>();
                childPanel.Init(GameManager);
                _childPanels[panelName] = childPanel;
            }

            return childPanel;
        }
    }
}
