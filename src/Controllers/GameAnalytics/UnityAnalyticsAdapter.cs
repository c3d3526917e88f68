using UnityEngine;

namespace Assets.Scripts.Controllers.GameAnalytics
{
    /// <summary>
    /// Sends the game's events to the analytics service.
    /// </summary>
    public class UnityAnalyticsAdapter : MonoBehaviour, IAnalyticsAdapter
    {
        public bool PrepareAnalyticsSystem()
        {
            throw new System.NotImplementedException();
        }

        public void StartSession()
        {
            throw new System.NotImplementedException();
        }

        public void LogScreen(string screen)
        {
            throw new System.NotImplementedException();
        }

        public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 1)
        {
            throw new System.NotImplementedException();
        }
    }
}
