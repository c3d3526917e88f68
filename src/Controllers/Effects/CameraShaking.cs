using UnityEngine;

namespace Assets.Scripts.Controllers.Effects
{
    /// <summary>
    /// Player component that shakes the camera when the player is hurt.
    /// </summary>
    public class CameraShaking : MonoBehaviour
    {
        public void Shake()
        {
            throw new System.NotImplementedException();
        }
    }
}
