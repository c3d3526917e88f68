/*
 * Lets an object be initialised with the GameManager.
 */
namespace Assets.Scripts.Controllers.World.Base
{
    public interface IInitializable
    {
        void Init(GameManager gameManager);
    }
}
