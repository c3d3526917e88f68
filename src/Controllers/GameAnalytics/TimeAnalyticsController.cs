using UnityEngine;

namespace Assets.Scripts.Controllers.GameAnalytics
{
    /// <summary>
    /// Reports the session's play time to the analytics adapter.
    /// </summary>
    public class TimeAnalyticsController : MonoBehaviour
    {
        public void Initialize(IAnalyticsAdapter analytics)
        {
            throw new System.NotImplementedException();
        }
    }
}
