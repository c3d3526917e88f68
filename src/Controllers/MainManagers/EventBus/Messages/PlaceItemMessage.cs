/*
 * Event message carrying the name of a placed item, set once in the constructor.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class PlaceItemMessage : BaseEventBusMessage
    {
        public string ItemName { get; private set; }

        public PlaceItemMessage(string itemName)
        {
            ItemName = itemName;
        }
    }
}
