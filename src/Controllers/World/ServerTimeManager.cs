using System;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public static class ServerTimeManager
    {
        private const string FirstLaunchTimeKey = "FirstLaunchTime";

        /// <summary>
        /// Kept from the first launch on; later calls leave it as it is.
        /// </summary>
        public static void SetFirstLaunchTime()
        {
            if (!PlayerPrefs.HasKey(FirstLaunchTimeKey))
            {
                PlayerPrefs.SetString(FirstLaunchTimeKey, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            }
        }
    }
}
