/*
 * Event message for OnInventoryBoxOpen carrying the InventoryBox being opened, fixed at
 * construction for subscribers to read.
 */
using Assets.Scripts.Models;

namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class OpenInventoryBoxMessage : BaseEventBusMessage
    {
        public InventoryBox InventoryBox { get; protected set; }

        public OpenInventoryBoxMessage(InventoryBox inventoryBox)
        {
            InventoryBox = inventoryBox;
            MessageType = Topic.OnInventoryBoxOpen;
        }
    }
}
