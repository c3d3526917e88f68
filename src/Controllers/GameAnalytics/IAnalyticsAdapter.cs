/*
 * Abstracts an analytics backend behind preparation that reports success as a bool, session start,
 * screen logging and event logging by category, action and label.
 */
using Assets.Scripts.Controllers.MainManagers.QuestSystem;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.GameAnalytics
{
    public interface IAnalyticsAdapter
    {
        bool PrepareAnalyticsSystem();
        void StartSession();
        void LogScreen(string screen);
        /// <summary>
        /// Callers that omit value log it as 1.
        /// </summary>
        void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 1);
    }
}
