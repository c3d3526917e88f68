/*
 * Event message for OnGatherOrBuyItem whose item name and count are public fields filled after
 * construction.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class GatherItemMessage : BaseEventBusMessage
    {
        public string ItemName;
        public int Count;

        public GatherItemMessage()
        {
            MessageType = Topic.OnGatherOrBuyItem;
        }
    }
}
