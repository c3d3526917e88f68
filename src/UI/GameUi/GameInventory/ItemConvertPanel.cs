using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Base of the panels of converters (campfire, furnace…): fuel, input and output inventories
    /// and start and stop of the converter.
    /// </summary>
    public abstract class ItemConvertPanel : UiBasePanelView
    {
        public abstract void StartConvert(GameObject go);

        public abstract void StopConvert(GameObject go);

        public abstract void SetConverterObject(IStartable mainObject);

        public abstract void SetInventories(Inventory fuelInventory, Inventory inputInventory, Inventory outputInventory);

        public abstract void Refresh();
    }
}
