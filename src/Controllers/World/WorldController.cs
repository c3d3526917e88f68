/*
 * Adds the clock, sky and weather components to its own object and ticks them from its Update
 * rather than their own. Until Init runs, GameTimeController is null and Update does nothing. Init
 * also sets up a RealSunPlaceController if the scene has one.
 */
using Assets.Scripts.Controllers.World.Wheather;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// Holds the clock, the sky and the weather of the level and ticks them each frame.
    /// </summary>
    public class WorldController : MonoBehaviour
    {
        public GameTimeController GameTimeController { get; private set; }
        public SkyTimeChangeController SkyTimeChangeController { get; private set; }
        public WeatherManager WeatherManager { get; private set; }

        /// <summary>
        /// The sky is initialised before the weather, which reads it.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            // All three components are added before any is initialised, so each one already exists
            // when any Init runs.
            GameTimeController = gameObject.AddComponent<GameTimeController>();
            SkyTimeChangeController = gameObject.AddComponent<SkyTimeChangeController>();
            WeatherManager = gameObject.AddComponent<WeatherManager>();

            GameTimeController.Initialize(gameManager);
            SkyTimeChangeController.Init(gameManager);
            WeatherManager.Init(gameManager);

            // The sun place controller is optional; without one the level runs with no sun
            // placement.
            var sunPlaceController = FindObjectOfType<RealSunPlaceController>();
            if (sunPlaceController != null)
            {
                sunPlaceController.Initialize(gameManager);
            }
        }

        private void Update()
        {
            if (GameTimeController == null)
            {
                return;
            }
            // A single deltaTime feeds all three so they advance by the same step, in the order
            // clock, sky, weather.
            var deltaTime = Time.deltaTime;
            GameTimeController.ManualUpdate(deltaTime);
            SkyTimeChangeController.ManualUpdate(deltaTime);
            WeatherManager.ManualUpdate(deltaTime);
        }
    }
}
