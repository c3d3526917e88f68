/*
 * Gives interactive scene objects a game object, a global id and a use action, with a separate
 * interface for a long-tap action.
 */
using Assets.Scripts.Controllers;
using UnityEngine;
using static Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerViewController;

namespace Assets.Scripts.Models.Interactive.Interfaces
{
    public interface IBaseInteractive
    {
        GameObject MainGameObject { get; set; }
        int GlobalId { get; set; }
        /// <summary>
        /// pvc defaults to null, so callers may leave out the player view controller.
        /// </summary>
        bool Use(Controllers.Characters.PlayerControllers.PlayerViewController pvc = null);
    }

    public interface ILongTapInteractive
    {
        void ByLongTapUse();
    }
}
