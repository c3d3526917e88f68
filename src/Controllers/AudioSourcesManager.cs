/*
 * Holds the audio mixer and the inspector-assigned pools of sound sources, grouped as atmosphere,
 * game effects, music, atmosphere effects and UI; it has no logic of its own.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.AudioControllers;
using UnityEngine;
using UnityEngine.Audio;

namespace Assets.Scripts.Controllers
{
    public class AudioSourcesManager : MonoBehaviour
    {
        public AudioMixer Mixer;
        public List<SoundSourceController> AtmosphereSources;
        public List<SoundSourceController> GameFxSources;
        public List<SoundSourceController> MusicSources;
        public List<SoundSourceController> AtmosphereFxSources;
        public List<SoundSourceController> UiSoundSources;
    }
}
