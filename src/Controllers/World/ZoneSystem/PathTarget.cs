/*
 * Says what a path heads for: the player, a waypoint, or back.
 */
namespace Assets.Scripts.Controllers.World.ZoneSystem
{
    public enum PathTarget
    {
        Player,
        Waypoint,
        GoBack
    }
}
