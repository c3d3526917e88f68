using UnityEngine;

namespace Assets.Scripts.Controllers.GameAnalytics
{
    /// <summary>
    /// Reports the session's play time to the analytics adapter, once for every full minute played.
    /// </summary>
    public class TimeAnalyticsController : MonoBehaviour
    {
        private IAnalyticsAdapter _analytics;
        private float _sessionSeconds;
        private int _reportedMinutes;

        public void Initialize(IAnalyticsAdapter analytics)
        {
            _analytics = analytics;
        }

        private void Update()
        {
            _sessionSeconds += Time.deltaTime;
            if (_analytics != null && _sessionSeconds >= (_reportedMinutes + 1) * 60f)
            {
                _reportedMinutes++;
                _analytics.LogEvent("SessionTime", "Minutes", "Played", _reportedMinutes);
            }
        }
    }
}
