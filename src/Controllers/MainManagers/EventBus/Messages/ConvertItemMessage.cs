/*
 * Event message describing a conversion: the device, the item name and the amount, with the topic
 * chosen by the caller at construction.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class ConvertItemMessage : BaseEventBusMessage
    {
        public ConvertDevice Device { get; private set; }
        public string ItemName { get; private set; }
        public int Amount { get; private set; }

        public ConvertItemMessage(Topic messageType, ConvertDevice device, string itemName, int amount)
        {
            MessageType = messageType;
            Device = device;
            ItemName = itemName;
            Amount = amount;
        }
    }
}
