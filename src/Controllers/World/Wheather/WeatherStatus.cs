/*
 * Names the sound zones the player can be in, and the phases of a weather effect from starting
 * through finishing to stopped.
 */
namespace Assets.Scripts.Controllers.World.Wheather
{
    public enum PlayerSoundZone
    {
        None,
        UnderWater,
        Water,
        Beach,
        Forest,
        NightForest,
        Flatland,
        Bunker
    }

    public enum WeatherStatus
    {
        None,
        Starting,
        InProgress,
        Finishing,
        Stopped
    }
}
