/*
 * Lets an object expose its list of inventories and replace it with another list.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;

namespace Assets.Scripts.Models
{
    public interface IInventoryThing
    {
        List<Inventory> GetInventoryList();
        void SetInventoryList(List<Inventory> inventoryList);
    }
}
