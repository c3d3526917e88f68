using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.Effects
{
    /// <summary>
    /// Player component that shakes the camera when the player is hurt.
    /// </summary>
    public class CameraShaking : MonoBehaviour
    {
        public Transform ShakenTransform;
        public float ShakeTime = 0.3f;
        public float ShakeAmount = 0.05f;

        private Vector3 _restPosition;

        private void Start()
        {
            _restPosition = ShakenTransform.localPosition;
        }

        /// <summary>
        /// A new hit restarts the shake.
        /// </summary>
        public void Shake()
        {
            StopAllCoroutines();
            StartCoroutine(ShakeCoroutine());
        }

        private IEnumerator ShakeCoroutine()
        {
            for (float time = 0f; time < ShakeTime; time += Time.deltaTime)
            {
                ShakenTransform.localPosition = _restPosition + Random.insideUnitSphere * ShakeAmount;
                yield return new WaitForEndOfFrame();
            }
            ShakenTransform.localPosition = _restPosition;
        }
    }
}
