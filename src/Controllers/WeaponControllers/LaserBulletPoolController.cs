using UnityEngine;

namespace Assets.Scripts.Controllers.WeaponControllers
{
    /// <summary>
    /// Pool of laser bullets.
    /// </summary>
    public class LaserBulletPoolController : MonoBehaviour
    {
        public void Initialize(GameManager gameManager)
        {
        }
    }
}
