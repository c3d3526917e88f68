/*
 * Campfire conversion panel. Three slot panels show the fuel, source and output inventories, two
 * widgets show progress and fuel for an IStartable converter, and start/stop buttons drive that
 * converter. After initialization the owner calls SetInventories and SetConverterObject.
 * SetConverterObject must come before any start, stop or Refresh, since these all call into
 * _currentObject. After each start or stop, Refresh redraws the slots and re-reads the work
 * status, which switches the particle emission and shows exactly one of the two buttons. Opening
 * the panel publishes OnOpenCampfire on the event bus.
 */
using Assets.Scripts;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class CampfirePanel : ItemConvertPanel
    {
        public InventorySlotsPanel FuelInventoryPanel;
        public InventorySlotsPanel SourceInventoryPanel;
        public InventorySlotsPanel OutputInventoryPanel;
        public ItemConvertStatusWidget ConvertStatusWidget;
        public ItemConvertFuelStatusWidget FuelStatusWidget;
        public GameObject StartConvertButton;
        public GameObject StopConvertButton;

        public ParticleSystem OnWorkParticles;

        /// <summary>
        /// Converter assigned by SetConverterObject. It stays null until then.
        /// </summary>
        private IStartable _currentObject;

        protected override void OnInitialize()
        {
            UIEventListener.Get(StartConvertButton).onClick += StartConvert;
            UIEventListener.Get(StopConvertButton).onClick += StopConvert;

            FuelInventoryPanel.Init(GameManager);
            SourceInventoryPanel.Init(GameManager);
            OutputInventoryPanel.Init(GameManager);
            ConvertStatusWidget.Initialize(GameManager);
            FuelStatusWidget.Initialize(GameManager);

            // Published once per initialization, with an empty message that carries only the
            // topic.
            EventBus.Instance.Publish(Topic.OnOpenCampfire, new EmptyMessage(Topic.OnOpenCampfire));
        }

        public override void OnUpdate(float deltaTime)
        {
            // The null checks let frame updates run even when a slot panel reference is
            // unassigned. Each panel redraws only when its inventory flags a change.
            if (FuelInventoryPanel != null)
            {
                FuelInventoryPanel.OnUpdate(deltaTime);
            }

            if (SourceInventoryPanel != null)
            {
                SourceInventoryPanel.OnUpdate(deltaTime);
            }

            if (OutputInventoryPanel != null)
            {
                OutputInventoryPanel.OnUpdate(deltaTime);
            }
        }

        public override void StartConvert(GameObject go)
        {
            _currentObject.StartAction();
            Refresh();
        }

        public override void StopConvert(GameObject go)
        {
            _currentObject.StopAction();
            Refresh();
        }

        public override void SetConverterObject(IStartable mainObject)
        {
            _currentObject = mainObject;
            ConvertStatusWidget.SetStatusData(_currentObject);
            FuelStatusWidget.SetStatusData(_currentObject);
            UpdateConversionStatus();
        }

        public override void SetInventories(Inventory fuelInventory, Inventory inputInventory, Inventory outputInventory)
        {
            // SetInventory rebuilds each panel's slot views but does not draw them. Items appear
            // on the next Refresh or inventory change notification.
            FuelInventoryPanel.SetInventory(fuelInventory);
            SourceInventoryPanel.SetInventory(inputInventory);
            OutputInventoryPanel.SetInventory(outputInventory);
        }

        public override void Refresh()
        {
            FuelInventoryPanel.Refresh();
            SourceInventoryPanel.Refresh();
            OutputInventoryPanel.Refresh();
            UpdateConversionStatus();
        }

        private void UpdateConversionStatus()
        {
            // While OnProgress is true, the particles emit and only the stop button is visible.
            // When it is false, emission stops and only the start button shows.
            var status = _currentObject.GetWorkStatus();
            OnWorkParticles.enableEmission = status.OnProgress;
            StartConvertButton.SetActive(!status.OnProgress);
            StopConvertButton.SetActive(status.OnProgress);
        }

        private void OnDestroy()
        {
            // Removes the handlers added in OnInitialize so the button listeners stop calling into
            // this destroyed panel.
            UIEventListener.Get(StartConvertButton).onClick -= StartConvert;
            UIEventListener.Get(StopConvertButton).onClick -= StopConvert;
        }
    }
}
