/*
 * Event message for OnPickupWorldItem carrying the name of the world item that was picked up.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class PickupWorldItemMessage : BaseEventBusMessage
    {
        public string ItemName { get; protected set; }

        public PickupWorldItemMessage(string itemName)
        {
            ItemName = itemName;
            MessageType = Topic.OnPickupWorldItem;
        }
    }
}
