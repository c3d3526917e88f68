/*
 * Holds the timing shared by weather events: a start point in the day cycle plus fade-in, hold and
 * fade-out lengths, all as fractions of a day. ManualUpdate takes the current day fraction. It
 * starts the event once, feeds it a power from 0 to 1 along that timeline, and stops it once after
 * the end. Subclasses react through the virtual start, stop and update hooks. Initialize must run
 * first, since it reads the sky and rain objects from the world's WeatherManager.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Wheather
{
    public class BaseWeatherEvent
    {
        /// <summary>
        /// Goes from None to Starting when the event begins and to Stopped when it ends.
        /// </summary>
        public WeatherStatus Status;

        protected GameObject RainObject;
        protected MeshParticleEmitter RainDropsEmitter;
        protected ParticleRenderer RainParticleRenderer;

        protected GameManager GameManager;
        protected WorldController WorldController;
        protected TOD_Sky SkyController;

        protected float StartDayTime;
        protected float EndDayTime;
        protected float StartTime;
        protected float ProcessTime;
        protected float EndTime;

        /// <summary>
        /// Fair-weather cloud values, the same ones WeatherManager.Init sets, used as the
        /// zero-power end of the blends.
        /// </summary>
        protected const float DefaultCloudsBrightness = 1f;
        protected const float DefaultCloudsCoverage = 0.1f;
        protected const float DefaultCloudsOpacity = 0.2f;
        protected const float DefaultCloudsSize = 3f;

        public void Initialize(GameManager gameManager, float startDayTimeValue, int startInGameMinutes, int processInGameMinutes, int endInGameMinutes)
        {
            GameManager = gameManager;
            WorldController = gameManager.LevelManager.WorldController;
            SkyController = WorldController.WeatherManager.SkyController;
            RainDropsEmitter = WorldController.WeatherManager.RainDropsEmitter;
            RainParticleRenderer = WorldController.WeatherManager.RainParticleRenderer;
            RainObject = WorldController.WeatherManager.RainObject;

            StartDayTime = startDayTimeValue;
            // Minutes become fractions of a 1440-minute day, so 60 minutes is about 0.0417.
            StartTime = startInGameMinutes/1440f;
            ProcessTime = processInGameMinutes / 1440f;
            EndTime = endInGameMinutes/1440f;
            // End time is start plus fade in, hold and fade out; it may lie past the end of the
            // day, 1.
            EndDayTime = StartDayTime + StartTime + ProcessTime + EndTime;
            Status = WeatherStatus.None;
            

        }

        public virtual void ManualUpdate(float dayTimeValue)
        {
            // A started event that sees a time before its start has passed midnight.
            if (dayTimeValue < StartDayTime && Status != WeatherStatus.None) { dayTimeValue += 1f; }
            // Before the start nothing happens and the status stays None.
            if (dayTimeValue < StartDayTime) { return;}
            if (dayTimeValue > EndDayTime) 
            {
                //stop event
                if (Status != WeatherStatus.Stopped)
                {
                    // StopEvent runs only on the first update past the end; later updates just
                    // return.
                    StopEvent();
                }
                
                return;
            }
            
            if (Status == WeatherStatus.None)
            {
                //start event
                StartEvent();
            }

            //update event
            float disturbPower = GetPower(dayTimeValue);
            UpdateStateData(disturbPower);

        }

        protected float GetPower(float dayTimeValue)
        {
            // Example with start 0.5, fade-in 0.0417, hold 0.0833 and fade-out 0.0417: day time
            // 0.52 gives about 0.48, 0.6 gives 1, and 0.6458 gives about 0.5.
            float dTime = dayTimeValue - StartDayTime;
            if (dTime < StartTime)
            {
                return dTime/StartTime;
            }
            if (dTime < StartTime + ProcessTime)
            {
                return 1f;
            }
            else
            {
                return 1f - (dTime - (StartTime + ProcessTime))/EndTime;
            }
        }


        protected virtual void UpdateStateData(float power)
        {
            //update weather data
        }

        protected virtual void StartEvent()
        {
            Status = WeatherStatus.Starting;
        }

        protected virtual void StopEvent()
        {
            Status = WeatherStatus.Stopped;
        }
    }
}
