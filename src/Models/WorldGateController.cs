/*
 * Switches two gate doors according to the game clock. Init takes the clock from the game manager.
 * Until Init has run, _gameTime is null and Refresh does nothing.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models.MovementObjects.Door;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class WorldGateController : MonoBehaviour
    {
        public Door DoorObject;
        public Door DoorLowPolyObject;

        private GameTimeController _gameTime;

        public void Init(GameManager gameManager)
        {
            _gameTime = gameManager.LevelManager.WorldController.GameTimeController;
        }

        private void Update()
        {
            Refresh();
        }

        public void Refresh()
        {
            if (_gameTime != null)
            {
                // Activate is called when ActivatedState is true between hours 8 and 19, or false
                // from hour 20 through 7. For example, it runs at hour 10 with true, or at hour 21
                // with false.
                if ((DoorObject.ActivatedState && _gameTime.Hours >= 8 && _gameTime.Hours < 20) ||
                    (!DoorObject.ActivatedState && (_gameTime.Hours >= 20 || _gameTime.Hours < 8)))
                {
                    DoorObject.Activate();
                    // The low-poly door's own state is never checked; it is activated whenever
                    // DoorObject is.
                    DoorLowPolyObject.Activate();
                }
            }
        }
    }
}
