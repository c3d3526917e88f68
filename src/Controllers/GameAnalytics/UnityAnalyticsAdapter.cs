/*
 * Turns the game's analytics calls into Unity Analytics custom events. Every call sends its data
 * straight away, and nothing is stored between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace Assets.Scripts.Controllers.GameAnalytics
{
    /// <summary>
    /// Sends the game's events to the analytics service.
    /// </summary>
    public class UnityAnalyticsAdapter : MonoBehaviour, IAnalyticsAdapter
    {
        public bool PrepareAnalyticsSystem()
        {
            // Readiness is just whether Unity Analytics is enabled; nothing is set up here.
            return Analytics.enabled;
        }

        public void StartSession()
        {
            Analytics.CustomEvent("SessionStart", new Dictionary<string, object>());
        }

        public void LogScreen(string screen)
        {
            Analytics.CustomEvent("Screen", new Dictionary<string, object> { { "name", screen } });
        }

        public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 1)
        {
            // The category becomes the event's name, so each category shows up as its own event.
            // Value defaults to 1, so a plain call counts one occurrence.
            Analytics.CustomEvent(eventCategory, new Dictionary<string, object>
            {
                { "action", eventAction },
                { "label", eventLabel },
                { "value", value }
            });
        }
    }
}
