namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Controller while the player drives a car: no hands, no item. The move stick drives, the
    /// attack button switches the headlight; the use button gets the player out.
    /// </summary>
    public class CarItemController : BaseItemController
    {
        /// <summary>
        /// Throttle and steering gained per second of a full push of the stick.
        /// </summary>
        private const float InputRampPerSecond = 2f;

        public override void AttackClicked()
        {
            Player.WorldInteractionController.CarController.SwitchHeadlight();
        }

        /// <summary>
        /// The car adds the modifiers to its throttle and steering each frame while the stick is
        /// held; let go, they are 0 and the car lets go too.
        /// </summary>
        public override void ManualUpdate(float deltaTime)
        {
            var car = Player.WorldInteractionController.CarController;
            if (car != null)
            {
                var stick = Player.PlayerMovementController.MoveInput;
                car.AccelModifier = stick.z * InputRampPerSecond * deltaTime;
                car.SteeringModifier = stick.x * InputRampPerSecond * deltaTime;
            }
        }
    }
}
