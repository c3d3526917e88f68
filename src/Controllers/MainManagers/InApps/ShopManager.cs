/*
 * Adds the in-app purchase controller to this object and initialises it with the game manager.
 * InAppController stays null until Init has run.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.InApps
{
    /// <summary>
    /// Holds the in-app purchase controller.
    /// </summary>
    public class ShopManager : MonoBehaviour
    {
        public OihInAppController InAppController { get; private set; }

        public void Init(GameManager gameManager)
        {
            InAppController = gameObject.AddComponent<OihInAppController>();
            InAppController.Init(gameManager);
        }
    }
}
