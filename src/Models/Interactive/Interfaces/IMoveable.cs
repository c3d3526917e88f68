/*
 * Lets a player grab an object and place it again, with each step returning a bool.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;

namespace Assets.Scripts.Models.Interactive.Interfaces
{
    public interface IMoveable
    {
        bool Grab(PlayerViewController player);
        bool Place();
    }
}
