using System;

namespace Assets.Scripts.Controllers.World.ZoneSystem
{
    /// <summary>
    /// Navigation state of an animal spawn zone, read by the animals living in it.
    /// </summary>
    public class ZoneApi
    {
        /// <summary>
        /// None is 0, the value of an unset state.
        /// </summary>
        public enum NavZoneApiState
        {
            None,
            Disabled,
            Enabled,
            TrackPlayer
        }

        public NavZoneApiState State { get; set; }

        public Action<NavZoneApiState> OnStateChanged;
    }
}
