/*
 * Event message for OnSelectCraftItem carrying the name of the craft item that was selected.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class SelectCraftItem : BaseEventBusMessage
    {
        public string ItemName { get; protected set; }

        public SelectCraftItem(string itemName)
        {
            MessageType = Topic.OnSelectCraftItem;
            ItemName = itemName;
        }
    }
}
