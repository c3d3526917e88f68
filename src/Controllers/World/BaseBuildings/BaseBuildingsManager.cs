/*
 * Initialize takes the game manager and does nothing with it, so the component holds no state.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.BaseBuildings
{
    public class BaseBuildingsManager : MonoBehaviour
    {
        public void Initialize(GameManager gameManager)
        {
        }
    }
}
