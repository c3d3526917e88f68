/*
 * Holds references to a blood and a sawdust particle system; Emit ignores its argument and does
 * nothing.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class WeaponInteractionPoint : MonoBehaviour
    {
        public ParticleSystem BloodFxParticleGen;
        public ParticleSystem SawdustFxParticleGen;

        public void Emit(string emitType)
        {
        }
    }
}
