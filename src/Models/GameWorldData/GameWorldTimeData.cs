/*
 * Builds the game calendar from JSON: the year length and one MonthData per entry of the "months"
 * object, each holding its day range, day and night temperatures and rain chance.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.GameWorldData {
    public class GameWorldTimeData {
        public List<MonthData> MonthsData { get; private set; }
        public int DaysInYear { get; private set; }

        public GameWorldTimeData(JSONObject json) {
            // A missing "days_in_year" field leaves the year length at 0.
            DaysInYear = MyJsonHelper.GetIntField(json, "days_in_year", 0);
            MonthsData = new List<MonthData>();

            Dictionary<string, JSONObject> months = MyJsonHelper.GetDictStringObject(json, "months");
            // Months are added in the order the dictionary enumerates its values.
            foreach (JSONObject monthJson in months.Values) {
                MonthData monthData = new MonthData(monthJson);
                MonthsData.Add(monthData);
            }
        }
    }

    public class MonthData {
        public string Name { get; private set; }
        public int StartDay { get; private set; }
        public int EndDay { get; private set; }
        public int DayTemp { get; private set; }
        public int NightTemp { get; private set; }
        public float RainChance { get; private set; }

        public MonthData(JSONObject inputJson) {
            Name = inputJson["name"].str;
            // Each field is read by indexer with no fallback, and the JSON number is cast to int,
            // which truncates toward zero (for example 12.7 becomes 12).
            StartDay = (int)inputJson["start_day"].n;
            EndDay = (int)inputJson["end_day"].n;
            DayTemp = (int)inputJson["day_temp"].n;
            NightTemp = (int)inputJson["night_temp"].n;
            // Rain chance keeps its fractional value as a float.
            RainChance = inputJson["rain_chance"].n;
        }
    }
}
