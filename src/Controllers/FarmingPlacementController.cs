using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Placement template of a farming item; IsReady tells that it stands where it can be placed:
    /// on the ground within reach of the crosshair.
    /// </summary>
    public class FarmingPlacementController : MonoBehaviour
    {
        private const float PlaceDistance = 5f;

        public bool IsReady { get; private set; }

        private PlayerViewController _player;

        public void Init(PlayerViewController player)
        {
            _player = player;
        }

        private void Update()
        {
            if (_player == null)
            {
                return;
            }
            var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            RaycastHit hit;
            IsReady = _player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, PlaceDistance) &&
                      hit.collider is TerrainCollider;
            if (IsReady)
            {
                transform.position = hit.point;
            }
        }
    }
}
