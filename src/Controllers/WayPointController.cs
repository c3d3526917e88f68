using Assets.Scripts.Models.MovementObjects;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Moves moving objects (doors, platforms) along their waypoints.
    /// </summary>
    public class WayPointController : MonoBehaviour
    {
        /// <summary>
        /// What a waypoint does once it is reached.
        /// </summary>
        public enum WayPointCompleteAction
        {
            None
        }

        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void MoveTo(MoveProperties moveProperties)
        {
            throw new System.NotImplementedException();
        }
    }
}
