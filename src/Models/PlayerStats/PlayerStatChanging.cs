using System;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerStats
{
    /// <summary>
    /// Main player stat (health, hunger...): a value between 0 and MaxValue that changes with time
    /// and reports when it crosses the Low or Zero level.
    /// </summary>
    public class PlayerStatChanging
    {
        public float MaxValue { get; private set; }

        public Action<PlayerStatState> OnStateChange;

        private float _currentValue;
        private float _changeSpeed;
        private float _lowValue;
        private PlayerStatState _state = PlayerStatState.Normal;

        public float CurrentValue
        {
            get { return _currentValue; }
            set
            {
                _currentValue = value;
                RefreshState();
            }
        }

        public void Initialize(JSONObject statJson)
        {
            MaxValue = MyJsonHelper.GetFloatField(statJson, "max_value", 100f);
            _changeSpeed = MyJsonHelper.GetFloatField(statJson, "change_speed", 0f);
            _lowValue = MyJsonHelper.GetFloatField(statJson, "low_value", 0f);
            CurrentValue = MyJsonHelper.GetFloatField(statJson, "start_value", MaxValue);
        }

        /// <summary>
        /// Adds delta, kept within 0 and MaxValue.
        /// </summary>
        public void UpdateStat(float delta)
        {
            CurrentValue = Mathf.Clamp(_currentValue + delta, 0f, MaxValue);
        }

        /// <summary>
        /// Applies the per-second change of the data.
        /// </summary>
        public void UpdateOnTime(float deltaTime)
        {
            UpdateStat(_changeSpeed * deltaTime);
        }

        private void RefreshState()
        {
            var state = _currentValue <= 0f ? PlayerStatState.Zero
                : _currentValue <= _lowValue ? PlayerStatState.Low : PlayerStatState.Normal;
            if (state == _state)
                return;
            _state = state;
            if (OnStateChange != null)
                OnStateChange(state);
        }
    }
}
