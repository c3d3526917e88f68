// Stand-in for UnityEngine (the Unity engine): ParticleSystem and the legacy ParticleEmitter, MeshParticleEmitter.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only isPlaying changes, and no particles are emitted or simulated.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleEmitter : Component
    {
        public float minEmission { get; set; }

        public float maxEmission { get; set; }
    }

    public class MeshParticleEmitter : ParticleEmitter
    {
    }
}
