// Stand-in for Unity Analytics (UnityEngine.Analytics), the analytics service: records and logs the events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        private static readonly List<KeyValuePair<string, IDictionary<string, object>>> _events =
            new List<KeyValuePair<string, IDictionary<string, object>>>();

        static Analytics()
        {
            Frames.ResetDone += () =>
            {
                _events.Clear();
                enabled = true;
            };
        }

        public static bool enabled { get; set; } = true;

        /// <summary>Stand-in only: the events sent, in order.</summary>
        public static IReadOnlyList<KeyValuePair<string, IDictionary<string, object>>> StandInEvents
        {
            get { return _events; }
        }

        /// <summary>
        /// Returns nothing here and drops the event when disabled; Unity's CustomEvent returns an
        /// AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (!enabled)
            {
                return;
            }
            _events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            Debug.Log("[Analytics] " + customEventName + " " +
                      string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)));
        }
    }
}
