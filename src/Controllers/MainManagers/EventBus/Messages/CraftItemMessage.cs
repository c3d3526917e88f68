/*
 * Event message reporting a crafted item by name and amount, with the topic supplied by the
 * caller.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class CraftItemMessage : BaseEventBusMessage
    {
        public string ItemName { get; private set; }
        public int Amount { get; private set; }

        public CraftItemMessage(Topic topic, string itemName, int amount)
        {
            MessageType = topic;
            ItemName = itemName;
            Amount = amount;
        }
    }
}
