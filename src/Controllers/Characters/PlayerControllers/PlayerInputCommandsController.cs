/*
 * Declares a class with an empty constructor and no fields or methods.
 */
namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerInputCommandsController
    {
	    public PlayerInputCommandsController()
	    {

	    }
    }
}
