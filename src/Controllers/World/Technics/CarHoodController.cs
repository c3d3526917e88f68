/*
 * The car's hood as a usable object. Using it opens the car condition dialog filled from the car
 * set through SetCar. Init must run before Use, because Use reaches the display through the stored
 * game manager.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.InteractiveItemDialogs;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    /// <summary>
    /// The car's hood: using it shows the condition of the car's parts.
    /// </summary>
    public class CarHoodController : MonoBehaviour, IBaseInteractive
    {
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        private GameManager _gameManager;
        private OihCarController _car;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void SetCar(OihCarController car)
        {
            _car = car;
        }

        /// <summary>
        /// The player argument is ignored, and Use always reports success.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            // The cast throws InvalidCastException if the dialog shown is not a
            // CarConditionDialogView.
            var dialog = (CarConditionDialogView)_gameManager.DisplayManager.ShowDialogView("CarConditionDialog");
            dialog.Refresh(_car);
            return true;
        }
    }
}
