/*
 * Event message that carries the newly chosen auto-aim mode as a bool flag.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class AutoAimModeMessage : BaseEventBusMessage
    {
        public bool NewMode { get; protected set; }

        public AutoAimModeMessage(bool newMode)
        {
            NewMode = newMode;
        }

    }
}
