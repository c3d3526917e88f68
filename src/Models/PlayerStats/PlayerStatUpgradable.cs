using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerStats
{
    /// <summary>
    /// Player skill: points gathered up to the maximum of the data.
    /// </summary>
    public class PlayerStatUpgradable
    {
        public float CurrentValue { get; set; }

        private float _maxValue;

        public void Initialize(JSONObject skillJson)
        {
            _maxValue = MyJsonHelper.GetFloatField(skillJson, "max_value", 100f);
            CurrentValue = MyJsonHelper.GetFloatField(skillJson, "start_value", 0f);
        }

        public void AddPoints(float points)
        {
            CurrentValue = Mathf.Min(CurrentValue + points, _maxValue);
        }

        /// <summary>
        /// Progress from 0 (no points) to 1 (maximum).
        /// </summary>
        public float GetProgressToMax()
        {
            return CurrentValue / _maxValue;
        }
    }
}
