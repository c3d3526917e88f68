namespace Assets.Scripts.Controllers.World.ZoneSystem.ZoneApi
{
    /// <summary>
    /// Disabled is 0, the value of an unset state.
    /// </summary>
    public enum NavZoneApiState
    {
        Disabled,
        Enabled,
        TrackPlayer
    }
}
