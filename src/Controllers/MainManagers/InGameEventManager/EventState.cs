/*
 * Gives the lifecycle states of an in-game event and the single event kind, DroneFlying.
 */
namespace Assets.Scripts.Controllers.MainManagers.InGameEventManager
{
    public enum EventState
    {
        Starting, InProgress, Wait, Disabled
    }
    public enum InGameEvents
    {
        DroneFlying
    }
}
