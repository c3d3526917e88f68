/*
 * Plays a rain event on the shared weather timeline. As power rises and falls, it blends the
 * clouds, rain drop emission, looped rain sound and the active phase light between fair and rain
 * values. While power is near full it fires lightning flashes at random intervals, each followed
 * by thunder. The flashes run as a coroutine on the WorldController. Starting shows the rain
 * object and records the light level it dims toward; stopping hides the rain, zeroes emission and
 * stops the sound.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Wheather
{
    public class NormalRainWeatherEvent : BaseWeatherEvent
    {
        protected const float RainCloudsBrightness = 0.4f;
        protected const float RainCloudsCoverage = 0.9f;
        protected const float RainCloudsOpacity = 1f;
        protected const float RainCloudsSize = 6f;

        /// <summary>
        /// Emission scales these with power, so at power 0.5 the emitter gets 50 to 500 drops.
        /// </summary>
        private readonly int _maxRainDrops = 1000;
        private readonly int _minRainDrops = 100;

        private float _startLightIntens;
        /// <summary>
        /// Light intensity at full rain, set at start to 0.4 of the light measured then.
        /// </summary>
        private float _rainLightIntens;

        private Coroutine _flashCoroutine;
        /// <summary>
        /// Seconds until the next flash: the first comes 5 seconds into full power, later ones 10
        /// to 30 seconds apart.
        /// </summary>
        private float _flashTimer = 5f;

        protected override void UpdateStateData(float power)
        {
            //update weather data
            base.UpdateStateData(power);
            // Both branches apply the same blends; below 0.99 a running flash is stopped, and at
            // 0.99 or more flashes are scheduled.
            if (power < 0.99f)
            {
                // At power 0.5 brightness is 0.7, coverage 0.5, opacity 0.6 and size 4.5.
                SkyController.Clouds.Brightness = Mathf.Lerp(DefaultCloudsBrightness, RainCloudsBrightness, power);
                SkyController.Clouds.Coverage = Mathf.Lerp(DefaultCloudsCoverage, RainCloudsCoverage, power);
                SkyController.Clouds.Opacity = Mathf.Lerp(DefaultCloudsOpacity, RainCloudsOpacity, power);
                SkyController.Clouds.Size = Mathf.Lerp(DefaultCloudsSize, RainCloudsSize, power);
                RainDropsEmitter.minEmission = _minRainDrops*power;
                RainDropsEmitter.maxEmission = _maxRainDrops*power;
                GameManager.SoundManager.SetAtmoshereVolume("rain_looped", power);
                if (SkyController.IsDay)
                {
                    // Only the light of the current phase dims; the other is reset to the value
                    // WeatherManager recorded at Init.
                    SkyController.Day.LightIntensity = Mathf.Lerp(WorldController.WeatherManager.DayLightIntens, _rainLightIntens, power);
                    SkyController.Night.LightIntensity = WorldController.WeatherManager.NightLightIntens;
                }
                else
                {
                    SkyController.Night.LightIntensity = Mathf.Lerp(WorldController.WeatherManager.NightLightIntens, _rainLightIntens, power);
                    SkyController.Day.LightIntensity = WorldController.WeatherManager.DayLightIntens;
                }
                
                if (_flashCoroutine != null)
                {
                    // The flash coroutine lives on WorldController, since this class is not a
                    // MonoBehaviour and cannot run coroutines itself.
                    WorldController.StopCoroutine(_flashCoroutine);
                }
            }
            else
            {
                SkyController.Clouds.Brightness = Mathf.Lerp(DefaultCloudsBrightness, RainCloudsBrightness, power);
                SkyController.Clouds.Coverage = Mathf.Lerp(DefaultCloudsCoverage, RainCloudsCoverage, power);
                SkyController.Clouds.Opacity = Mathf.Lerp(DefaultCloudsOpacity, RainCloudsOpacity, power);
                SkyController.Clouds.Size = Mathf.Lerp(DefaultCloudsSize, RainCloudsSize, power);
                RainDropsEmitter.minEmission = _minRainDrops*power;
                RainDropsEmitter.maxEmission = _maxRainDrops * power;
                GameManager.SoundManager.SetAtmoshereVolume("rain_looped", power);
                if (SkyController.IsDay)
                {
                    SkyController.Day.LightIntensity = Mathf.Lerp(WorldController.WeatherManager.DayLightIntens, _rainLightIntens, power);
                    SkyController.Night.LightIntensity = WorldController.WeatherManager.NightLightIntens;
                }
                else
                {
                    SkyController.Night.LightIntensity = Mathf.Lerp(WorldController.WeatherManager.NightLightIntens, _rainLightIntens, power);
                    SkyController.Day.LightIntensity = WorldController.WeatherManager.DayLightIntens;
                }


                // The countdown uses the frame's real delta time, not the day-cycle value.
                _flashTimer -= Time.deltaTime;
                if (_flashTimer < 0)
                {
                    _flashCoroutine = WorldController.StartCoroutine(LightFlash());
                    _flashTimer = UnityEngine.Random.Range(10f, 30f);
                }
            }
        }

        protected override void StartEvent()
        {
            base.StartEvent();
            RainDropsEmitter.minEmission = 0;
            RainDropsEmitter.maxEmission = 0;
            RainObject.SetActive(true);
            // Night light replaces the day value when the sky reports night, so the dimming starts
            // from the phase that is on.
            _startLightIntens = SkyController.Day.LightIntensity;
            if (SkyController.IsNight)
            {
                _startLightIntens = SkyController.Night.LightIntensity;
            }
            // With a start intensity of 1 the rain light is 0.4.
            _rainLightIntens = _startLightIntens*RainCloudsBrightness;
            GameManager.SoundManager.PlayAtmoshere("rain_looped", 0, 0, true);

        }


        protected override void StopEvent()
        {
            base.StopEvent();
            RainDropsEmitter.minEmission = 0;
            RainDropsEmitter.maxEmission = 0;
            RainObject.SetActive(false);

            GameManager.SoundManager.StopAtmoshere("rain_looped");
        }

        private IEnumerator LightFlash()
        {
            float currentTime = 0;
            float flashTime = 0.2f;
            // The flash lights the phase light that is on: the day light by day, the night light
            // at night.
            float inputIntensity = SkyController.IsDay ? SkyController.Day.LightIntensity : SkyController.Night.LightIntensity;
            float cloudsBrightness = SkyController.Clouds.Brightness;
            // Ramps both the light and cloud brightness from 0.4 up to about 1.9 over 0.2 seconds,
            // then back down over the same time.
            while (currentTime < flashTime)
            {
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
                SetFlashLight(RainCloudsBrightness + 1.5f * currentTime / flashTime);
                SkyController.Clouds.Brightness = RainCloudsBrightness + 1.5f * currentTime / flashTime;
            }
            while (currentTime > 0)
            {
                currentTime -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
                SetFlashLight(RainCloudsBrightness + 1.5f * currentTime / flashTime);
                SkyController.Clouds.Brightness = RainCloudsBrightness + 1.5f * currentTime / flashTime;
            }
            // The saved values are restored afterwards, so a flash leaves the light and clouds
            // where the blend had them.
            SetFlashLight(inputIntensity);
            SkyController.Clouds.Brightness = cloudsBrightness;
            // The int overload of Random.Range excludes 100, so 51 of the 100 values pick the near
            // thunder.
            string soundName = Random.Range(0, 100) <= 50 ? "thunder_near" : "thunder_far";
            yield return new WaitForSeconds(0.6f);
            GameManager.SoundManager.PlayAtmosphereFx(soundName);
        }

        /// <summary>
        /// Writes whichever phase light is active, the same one LightFlash saved.
        /// </summary>
        private void SetFlashLight(float intensity)
        {
            if (SkyController.IsDay)
            {
                SkyController.Day.LightIntensity = intensity;
            }
            else
            {
                SkyController.Night.LightIntensity = intensity;
            }
        }
    }
}
