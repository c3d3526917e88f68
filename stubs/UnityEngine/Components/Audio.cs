// Stand-in for UnityEngine (the Unity engine): AudioBehaviour, AudioSource, AudioClip, Audio.AudioMixer.
namespace UnityEngine
{
    public class AudioBehaviour : Behaviour
    {
    }

    public sealed class AudioSource : AudioBehaviour
    {
        private float _volume = 1f;
        private float _playedTime;

        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public bool loop { get; set; }

        public float volume
        {
            get => _volume;
            set => _volume = Mathf.Clamp01(value);
        }

        public void Play()
        {
            _playedTime = 0f;
            isPlaying = clip != null && isActiveAndEnabled;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        private void Update()
        {
            if (isPlaying && !loop)
            {
                _playedTime += Time.deltaTime;
                isPlaying = _playedTime < clip.length;
            }
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second here, whatever it holds, whereas Unity reports the clip's
        /// real length.
        /// </summary>
        public float length => 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
