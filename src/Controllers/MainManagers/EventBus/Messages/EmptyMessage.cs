/*
 * Event message with no payload; only the caller's topic is set.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class EmptyMessage : BaseEventBusMessage
    {
        public EmptyMessage(Topic topic)
        {
            MessageType = topic;
        }
    }
}
