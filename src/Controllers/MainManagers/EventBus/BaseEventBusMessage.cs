/*
 * Base for event bus messages; subclasses set the topic they represent.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventBus
{
    public class BaseEventBusMessage
    {
        public Topic MessageType { get; protected set; }
    }
}
