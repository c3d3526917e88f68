/*
 * Holds the player's running activity counters; PlayerMovementController adds each frame's ground
 * distance to PlayerWalked.
 */
namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerRatingsRuntimeController
    {
        public int PlayerHunted { get; set; }
        public int PlayerMined { get; set; }
        public float PlayerWalked { get; set; }
        public int PlayerBuilded { get; set; }
        public int PlayerFarmed { get; set; }
        public float PlayerDrived { get; set; }
    }
}
