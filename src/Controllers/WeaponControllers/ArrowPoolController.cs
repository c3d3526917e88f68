using UnityEngine;

namespace Assets.Scripts.Controllers.WeaponControllers
{
    /// <summary>
    /// Pool of the arrows shot by the player.
    /// </summary>
    public class ArrowPoolController : MonoBehaviour
    {
        public void Initialize(GameManager gameManager)
        {
            throw new System.NotImplementedException();
        }
    }
}
