/*
 * Event message for OnUseItemFromQuickSlot carrying the name of the item used from a quick slot.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class UseItemFromQuickSlotMessage : BaseEventBusMessage
    {
        public string ItemName { get; protected set; }
        public UseItemFromQuickSlotMessage(string itemName)
        {
            ItemName = itemName;
            MessageType = Topic.OnUseItemFromQuickSlot;
        }
    }
}
