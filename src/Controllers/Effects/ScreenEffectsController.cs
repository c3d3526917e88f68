using UnityEngine;

namespace Assets.Scripts.Controllers.Effects
{
    /// <summary>
    /// Player component holding the scene-wide screen effects; GlobalLight is the outdoor light,
    /// switched off in the bunker.
    /// </summary>
    public class ScreenEffectsController : MonoBehaviour
    {
        public GameObject GlobalLight;

        public void Initialize(GameManager gameManager)
        {
        }
    }
}
