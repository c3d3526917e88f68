// Stand-in for EVP (Edy's Vehicle Physics): engine sound, reduced to an rpm derived from the car's speed.
using System;
using UnityEngine;

namespace EVP
{
    public class VehicleAudio : MonoBehaviour
    {
        public float simulatedEngineRpm
        {
            get
            {
                var controller = GetComponent<VehicleController>();
                return controller == null ? 0f : Math.Min(6000f, 800f + Math.Abs(controller.speed) * 150f);
            }
        }
    }
}
