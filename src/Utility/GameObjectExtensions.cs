using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Utility
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Calls Init on every IInitializable component of the object and of its children.
        /// </summary>
        public static void Initialize(this GameObject gameObject, GameManager gameManager)
        {
            foreach (var initializable in gameObject.GetComponentsInChildren<IInitializable>())
            {
                initializable.Init(gameManager);
            }
        }
    }
}
