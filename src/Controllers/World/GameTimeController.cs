/*
 * Runs the game clock. Each update adds frame time to the cycle counter, and passing the full
 * cycle length advances the day, which wraps at the year length. Hours, minutes and temperature
 * are derived from the cycle fraction on every tick. Month name, month day, temperature bounds and
 * rain are set only in UpdateDayData, which runs on a day change or in AddRealTimeSeconds.
 * Initialize must run first so the year length and the GameManager used for rain are set.
 */
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Wheather;
using Assets.Scripts.Models.GameWorldData;
using UnityEngine;

namespace Assets.Scripts.Controllers.World {
    public class GameTimeController : MonoBehaviour {
        public int Hours { get; private set; }
        public int Minutes { get; private set; }
        public int MonthDay { get; private set; }
        public string MonthName { get; private set; }
        public int CurrentTemp { get; private set; }
        private float _fullCycleTime = 1200f;
        private float _currentCycleTime = 130f;
        private MonthData _currentMonthData;
        private int _currentDay = 122;
        private int _daysInYear = 365;
        private float _dayTemp;
        private float _nightTemp;
        private GameManager _gameManager;

        public void Initialize(GameManager gameManager) {
            _gameManager = gameManager;
            _daysInYear = ModelsManager.ModelsData.GameWorldData.DaysInYear;
            ServerTimeManager.SetFirstLaunchTime();
        }

        public void ManualUpdate(float deltaTime) {
            IncTime();
        }

        public float GetDayNightCycleSmoothPercent() {
            return _currentCycleTime / _fullCycleTime;
        }

        private void IncTime() {
            _currentCycleTime += Time.deltaTime;

            if (_currentCycleTime > _fullCycleTime) {
                _currentCycleTime -= _fullCycleTime;
                _currentDay++;
                if (_currentDay >= _daysInYear) {
                    _currentDay = 0;
                }
                UpdateDayData();
            }

            var cyclePercentSmooth = _currentCycleTime / _fullCycleTime;
            // Example: cycle time 525 of 1200 gives fraction 0.4375, so 10.5 hours floors to 10
            // and 630 minutes minus 600 gives 30, which is 10:30.
            Hours = Mathf.FloorToInt(cyclePercentSmooth * 24f);
            Minutes = Mathf.FloorToInt(cyclePercentSmooth * 24f * 60f) - Hours * 60;

            UpdateCurrentTemp();
        }

        public void UpdateDayData() {
            foreach (var monthData in ModelsManager.ModelsData.GameWorldData.MonthsData) {
                // Month ranges are inclusive at both ends, and every month containing the day is
                // applied and rolls for rain; StartDay 120 with day 122 gives MonthDay 3.
                if (monthData.StartDay <= _currentDay && monthData.EndDay >= _currentDay) {
                    _currentMonthData = monthData;
                    MonthDay = _currentDay - _currentMonthData.StartDay + 1;
                    MonthName = monthData.Name;

                    _dayTemp = monthData.DayTemp;
                    _nightTemp = monthData.NightTemp;

                    // RainChance acts as a percentage: with 30, rain starts when the 0–100 roll is
                    // below 30.
                    var rnd = Random.Range(0f, 100f);
                    if (rnd < monthData.RainChance) {
                        var rainWeatherEvent = new NormalRainWeatherEvent();
                        rainWeatherEvent.Initialize(_gameManager, Random.Range(0.1f, 0.6f), Random.Range(30, 60),
                            Random.Range(120, 240), Random.Range(30, 60));
                        _gameManager.LevelManager.WorldController.WeatherManager.AddWeatherEvent(rainWeatherEvent);
                    }
                }
            }
        }

        private void UpdateCurrentTemp() {
            // Fraction 0.5 gives 0, so the day temperature applies, while 0 or 1 give the night
            // temperature; day 20 and night 10 at fraction 0.25 give 15, and the int cast
            // truncates.
            var normTime = Mathf.Abs((GetDayNightCycleSmoothPercent() - 0.5f) * 2f);
            CurrentTemp = (int) Mathf.Lerp(_dayTemp, _nightTemp, normTime);
        }

        public float GetCurrentCycleTime() {
            return _currentCycleTime;
        }

        public int GetCurrentGameDay() {
            return _currentDay;
        }

        public void SetCurrentGameDay(int day) {
            _currentDay = day;
        }

        public void SetCurrentCycleTime(float time) {
            _currentCycleTime = time;
        }

        public void AddRealTimeSeconds(int seconds) {
            // Whole cycles become days: day 10 at cycle 600 plus 1800 seconds gives t = 12, which
            // is day 12 at cycle 0, and the day wraps by the year length.
            var t = _currentDay + (_currentCycleTime + seconds) / _fullCycleTime;
            _currentDay = Mathf.FloorToInt(t) % _daysInYear;
            _currentCycleTime = _fullCycleTime * (t % 1);

            UpdateDayData();
        }

        public float GetFullCycleTime() {
            return _fullCycleTime;
        }
    }
}
