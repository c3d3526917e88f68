// Stand-in for EVP (Edy's Vehicle Physics): a plain car that integrates its inputs each frame.
using System;
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float throttleInput;
        public float brakeInput;
        public float steerInput;

        private float _speed;

        public float speed
        {
            get { return _speed; }
        }

        /// <summary>
        /// The car's transform is moved directly each frame from a speed integrated here, rather
        /// than driven by wheel physics on a Rigidbody as in EVP.
        /// </summary>
        private void Update()
        {
            var dt = Time.deltaTime;
            _speed = Math.Clamp(_speed + throttleInput * 8f * dt, -10f, 40f);
            var slowdown = (brakeInput * 20f + 0.5f) * dt;
            _speed = _speed > 0f ? Math.Max(0f, _speed - slowdown) : Math.Min(0f, _speed + slowdown);
            var angles = transform.eulerAngles;
            angles.y += steerInput * _speed * 3f * dt;
            transform.eulerAngles = angles;
            transform.position = transform.position + transform.forward * (_speed * dt);
        }
    }
}
