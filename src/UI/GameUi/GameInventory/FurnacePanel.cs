/*
 * Furnace conversion panel with the same layout as the campfire panel. It has fuel, source and
 * output slot panels, progress and fuel widgets fed by an IStartable converter, start and stop
 * buttons and a particle effect. The owner must call SetConverterObject before any start, stop or
 * refresh, because each of these calls into _currentObject. Start and stop forward to the
 * converter and then Refresh, which redraws the three slot panels and re-reads the work status to
 * toggle the particles and buttons. Unlike the campfire panel, it publishes no event on
 * initialization.
 */
using Assets.Scripts;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models.Interactive.Interfaces;

using UnityEngine;

using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class FurnacePanel : ItemConvertPanel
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
        /// Null until SetConverterObject runs.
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
        }

        /// <summary>
        /// Forwards frame time to each assigned slot panel. Each panel redraws only when its
        /// inventory is flagged as changed.
        /// </summary>
        public override void OnUpdate(float deltaTime)
        {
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

        /// <summary>
        /// Points both widgets at the new converter, then syncs the buttons and particles with its
        /// current work status.
        /// </summary>
        public override void SetConverterObject(IStartable mainObject)
        {
            _currentObject = mainObject;
            ConvertStatusWidget.SetStatusData(_currentObject);
            FuelStatusWidget.SetStatusData(_currentObject);
            UpdateConversionStatus();
        }

        /// <summary>
        /// Binding only rebuilds the slot views; a later Refresh draws their items.
        /// </summary>
        public override void SetInventories(Inventory fuelInventory, Inventory inputInventory, Inventory outputInventory)
        {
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

        /// <summary>
        /// When OnProgress is true, the particles are on and only the stop button is shown; when it
        /// is false, the reverse.
        /// </summary>
        private void UpdateConversionStatus()
        {
            var status = _currentObject.GetWorkStatus();
            OnWorkParticles.enableEmission = status.OnProgress;
            StartConvertButton.SetActive(!status.OnProgress);
            StopConvertButton.SetActive(status.OnProgress);
        }

        private void OnDestroy()
        {
            UIEventListener.Get(StartConvertButton).onClick -= StartConvert;
            UIEventListener.Get(StopConvertButton).onClick -= StopConvert;
        }
    }
}
