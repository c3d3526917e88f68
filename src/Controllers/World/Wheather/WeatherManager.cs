/*
 * Sets up the sky, clouds and rain object for a level and drives at most one weather event at a
 * time. Init records the sky's day and night light intensities as the baselines events blend from,
 * and creates the rain object hidden. It must run before any event's Initialize reads these
 * properties. ManualUpdate copies the sky fog color to the player camera and advances the current
 * event with the smooth day-cycle percent. It drops the event once it reports Stopped, and keeps
 * the rain 15 units above the player.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Wheather
{
    public class WeatherManager : MonoBehaviour
    {
        private GameManager _gameManager;

        public float DayLightIntens;
        public float NightLightIntens;
        private Transform _rainPlace;

        public TOD_Sky SkyController { get; private set; }

        public GameObject RainObject { get; private set; }
        public MeshParticleEmitter RainDropsEmitter { get; private set; }
        public ParticleRenderer RainParticleRenderer { get; private set; }

        private BaseWeatherEvent _currentEvent;
        
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            SkyController = _gameManager.LevelManager.WorldController.SkyTimeChangeController.SkyController;
            DayLightIntens = SkyController.Day.LightIntensity;
            NightLightIntens = SkyController.Night.LightIntensity;
            RainObject = GameResourcesManager.InstantiateFromReference("Rain", gameObject, false);
            _rainPlace = RainObject.transform;
            RainDropsEmitter = RainObject.GetComponent<MeshParticleEmitter>();
            RainParticleRenderer = RainObject.GetComponent<ParticleRenderer>();
            // Fair-weather clouds, the same values BaseWeatherEvent uses as its defaults.
            SkyController.Clouds.Brightness = 1f;
            SkyController.Clouds.Coverage = 0.1f;
            SkyController.Clouds.Opacity = 0.2f;
            SkyController.Clouds.Size = 3f;
            _rainPlace.gameObject.SetActive(false);

            var lensFlare = SkyController.gameObject.GetComponentInChildren<LensFlare>();
            if (lensFlare != null)
            {
                lensFlare.enabled = true;    
            }
        }

        public void ManualUpdate(float deltaTime)
        {
            // Without a level or a player nothing is updated, the current event included.
            if (_gameManager.LevelManager == null || _gameManager.LevelManager.Player == null)
            {
                return;
            }
            _gameManager.LevelManager.Player.PlayerCameraFxController.SetFogColor(SkyController.FogColor);
            if (_currentEvent != null)
            {
                // A stopped event is cleared on the call after it stopped, not in the same one.
                if (_currentEvent.Status == WeatherStatus.Stopped)
                {
                    _currentEvent = null;
                }
                else
                {
                    _currentEvent.ManualUpdate(_gameManager.LevelManager.WorldController.GameTimeController.GetDayNightCycleSmoothPercent());
                }
            }
            //rainPlace update
            var pos = _gameManager.LevelManager.Player.CachedTransform.position;
            pos.y += 15;
            _rainPlace.position = pos;
        }

        public void AddWeatherEvent(BaseWeatherEvent weatherEvent)
        {
            // Replaces any current event without calling its StopEvent.
            _currentEvent = weatherEvent;
        }

        private void OnDestroy()
        {
            _gameManager.SoundManager.StopAtmoshere("rain_looped");
            Destroy(RainObject);
            StopAllCoroutines();
        }
    }
}
