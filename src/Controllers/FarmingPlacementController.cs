using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Placement template of a farming item; IsReady tells that it stands where it can be placed.
    /// </summary>
    public class FarmingPlacementController : MonoBehaviour
    {
        public bool IsReady { get; private set; }

        public void Init(PlayerViewController player)
        {
            throw new System.NotImplementedException();
        }
    }
}
