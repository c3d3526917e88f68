/*
 * Event message for OnLifeFormDeath; the dead BasicLifeForm is assigned through the settable
 * property after construction.
 */
using Assets.Scripts.Controllers.Characters;

namespace Assets.Scripts.Controllers.MainManagers.EventBus.Messages
{
    public class LifeFormDeathMessage : BaseEventBusMessage
    {
        public BasicLifeForm BasicLifeform { get; set; }

        public LifeFormDeathMessage()
        {
            MessageType = Topic.OnLifeFormDeath;
        }
    }
}
