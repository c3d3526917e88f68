/*
 * Save model of one inventory: its slot count and one save model per slot, in order.
 * BuildInventoryBase turns it back into a live Inventory by building each slot from its saved
 * model.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of an inventory: its slot count and every slot in order, empty ones included.
    /// </summary>
    public class InventorySaveModel
    {
        public int SlotAmount;
        public List<InventorySlotSaveModel> Slots = new List<InventorySlotSaveModel>();

        public InventorySaveModel()
        {
        }

        public InventorySaveModel(JSONObject jsonObject)
        {
            // The JSON number n is cast to int, which drops any fractional part.
            SlotAmount = (int) jsonObject["SlotAmount"].n;
            foreach (var slotJson in jsonObject["Slots"].list)
            {
                Slots.Add(new InventorySlotSaveModel(slotJson));
            }
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("SlotAmount", SlotAmount);
            var slots = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var slot in Slots)
            {
                slots.Add(slot.GetSerializedJson());
            }
            json.AddField("Slots", slots);
            return json;
        }

        public Inventory BuildInventoryBase()
        {
            var inventory = new Inventory();
            inventory.Init(SlotAmount);
            // Runs SlotAmount times and indexes Slots, so Slots needs at least that many entries.
            // Example: SlotAmount 3 with two saved slots throws at i = 2. Extra saved slots are
            // ignored.
            for (int i = 0; i < SlotAmount; i++)
            {
                // Each slot is built from its save model and given the inventory it belongs to.
                inventory.Slots[i] = new InventorySlot(Slots[i], inventory);
            }

            return inventory;
        }
    }
}
