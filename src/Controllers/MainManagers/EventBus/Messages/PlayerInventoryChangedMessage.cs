/*
 * Event message that hands subscribers the player's Inventory object itself, passed in at
 * construction, rather than a description of the change.
 */
using Assets.Scripts.Controllers.InventoryData;

namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class PlayerInventoryChangedMessage : BaseEventBusMessage
    {
        public Inventory PlayerInventory { get; protected set; }

        public PlayerInventoryChangedMessage(Inventory inventory)
        {
            PlayerInventory = inventory;
        }
    }
}
