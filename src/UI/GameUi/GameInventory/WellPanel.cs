/*
 * Panel for a converter that runs without fuel. It shows the source and output inventories, a
 * status widget, and a start or stop button for the bound IStartable. SetConverterObject must run
 * before Refresh, StartConvert or StopConvert, because all of them read _currentObject.
 * SetInventories binds only the input and output inventories and leaves its fuel argument unused.
 * After every start or stop the slot panels are refreshed, and only the button that fits the
 * object's current work status stays active.
 */
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// UI of a converter without fuel (well): source and output slot panels, start and stop.
    /// </summary>
    public class WellPanel : ItemConvertPanel
    {
        public InventorySlotsPanel SourceInventoryPanel;
        public InventorySlotsPanel OutputInventoryPanel;
        public ItemConvertStatusWidget ConvertStatusWidget;
        public GameObject StartConvertButton;
        public GameObject StopConvertButton;

        private IStartable _currentObject;

        protected override void OnInitialize()
        {
            UIEventListener.Get(StartConvertButton).onClick += StartConvert;
            UIEventListener.Get(StopConvertButton).onClick += StopConvert;

            SourceInventoryPanel.Init(GameManager);
            OutputInventoryPanel.Init(GameManager);
            ConvertStatusWidget.Initialize(GameManager);
        }

        public override void OnUpdate(float deltaTime)
        {
            // Only the two slot panels get per-frame updates; the status widget does not.
            SourceInventoryPanel.OnUpdate(deltaTime);
            OutputInventoryPanel.OnUpdate(deltaTime);
        }

        public override void StartConvert(GameObject go)
        {
            _currentObject.StartAction();
            // Refreshing after the action makes the buttons reflect whatever status StartAction
            // left behind.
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
            UpdateConversionStatus();
        }

        public override void SetInventories(Inventory fuelInventory, Inventory inputInventory, Inventory outputInventory)
        {
            SourceInventoryPanel.SetInventory(inputInventory);
            OutputInventoryPanel.SetInventory(outputInventory);
        }

        public override void Refresh()
        {
            SourceInventoryPanel.Refresh();
            OutputInventoryPanel.Refresh();
            UpdateConversionStatus();
        }

        private void UpdateConversionStatus()
        {
            // While the object reports OnProgress, only Stop is active; otherwise only Start is.
            var onProgress = _currentObject.GetWorkStatus().OnProgress;
            StartConvertButton.SetActive(!onProgress);
            StopConvertButton.SetActive(onProgress);
        }
    }
}
