/*
 * Plays game sounds on pooled SoundSourceController sources, in separate pools for game effects,
 * atmosphere and atmosphere effects. A sound is found by a busy source with the same name, and a
 * new one takes the first source that is not busy. If every source is busy, the sound is dropped
 * without notice. Effect and atmosphere volumes are multiplied by a shared effects volume when
 * they start. Music volume is pushed straight to the music sources.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.AudioControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Plays named sounds on the pooled sources of AudioSourcesManager; a clip is found by name in Clips.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public AudioSourcesManager AudioSources;
        public List<AudioClip> Clips;

        /// <summary>
        /// This multiplier is read only when a sound starts or its volume is set, so changing it
        /// leaves sounds that are already playing as they are.
        /// </summary>
        private float _fxVolume = 1;

        public static SoundManager Instance { get; private set; }

        private void Awake()
        {
            // Whichever instance woke last becomes Instance.
            Instance = this;
        }

        /// <summary>
        /// A sound already playing restarts when forcePlayFromBeginning, else it plays on.
        /// </summary>
        public void PlayGameFx(string soundName, float fadeIn = 0, float volume = 1, bool loop = false, bool forcePlayFromBeginning = true)
        {
            var playing = FindPlaying(AudioSources.GameFxSources, soundName);
            if (playing != null && !forcePlayFromBeginning)
            {
                return;
            }
            // A sound already playing is reused and restarted on its own source; otherwise a free
            // source is taken. Example: volume 0.5 with an effects volume of 0.8 plays at 0.4.
            Play(playing, soundName, volume * _fxVolume, loop, fadeIn, AudioSources.GameFxSources);
        }

        /// <summary>
        /// Plays on a free source even when the same sound is playing.
        /// </summary>
        public void PlayGameFxForced(string soundName, float fadeIn = 0, float volume = 1, bool loop = false)
        {
            // No source is passed, so a second overlapping copy starts on a free source. If none
            // is free, nothing plays.
            Play(null, soundName, volume * _fxVolume, loop, fadeIn, AudioSources.GameFxSources);
        }

        public void StopGameFx(string soundName)
        {
            Stop(AudioSources.GameFxSources, soundName);
        }

        public void PlayAtmoshere(string soundName, float fadeIn, float volume, bool loop)
        {
            // An atmosphere sound already playing is restarted on its source instead of being
            // doubled.
            Play(FindPlaying(AudioSources.AtmosphereSources, soundName), soundName, volume * _fxVolume, loop, fadeIn,
                AudioSources.AtmosphereSources);
        }

        public void StopAtmoshere(string soundName)
        {
            Stop(AudioSources.AtmosphereSources, soundName);
        }

        public void SetAtmoshereVolume(string soundName, float volume)
        {
            var source = FindPlaying(AudioSources.AtmosphereSources, soundName);
            if (source != null)
            {
                // Atmosphere volume is scaled by the effects volume, not the music volume.
                source.SetSoundVolume(volume * _fxVolume);
            }
        }

        public void PlayAtmosphereFx(string soundName)
        {
            // It always takes a free source, at the current effects volume, with no fade and no
            // loop.
            Play(null, soundName, _fxVolume, false, 0, AudioSources.AtmosphereFxSources);
        }

        public void PlayWorldObjectSound(string soundName, AudioSource audioSource)
        {
            // The caller's own source is used, so no pool slot is taken. An unknown name sets a
            // null clip.
            audioSource.clip = GetClip(soundName);
            audioSource.volume = _fxVolume;
            audioSource.Play();
        }

        public void SetCommonFxVolume(float volume)
        {
            _fxVolume = volume;
        }

        public void SetCommonMusicVolume(float volume)
        {
            foreach (var source in AudioSources.MusicSources)
            {
                // The value goes to each music source unscaled and is not stored here.
                source.SetSoundVolume(volume);
            }
        }

        private void Play(SoundSourceController source, string soundName, float volume, bool loop, float fadeIn,
            List<SoundSourceController> sources)
        {
            if (source == null)
            {
                // The first source that is not busy is taken.
                source = sources.Find(s => !s.IsBusy);
            }
            if (source != null)
            {
                source.PlaySound(GetClip(soundName), soundName, volume, loop, fadeIn);
            }
        }

        private void Stop(List<SoundSourceController> sources, string soundName)
        {
            // Every busy source with this name is stopped, including copies started by
            // PlayGameFxForced.
            foreach (var source in sources)
            {
                if (IsPlaying(source, soundName))
                {
                    source.FadeSound(0, 0, true);
                }
            }
        }

        private SoundSourceController FindPlaying(List<SoundSourceController> sources, string soundName)
        {
            return sources.Find(s => IsPlaying(s, soundName));
        }

        private static bool IsPlaying(SoundSourceController source, string soundName)
        {
            // A source counts as playing a name only while it is busy.
            return source.IsBusy && source.SoundName == soundName;
        }

        private AudioClip GetClip(string soundName)
        {
            // Clips are matched by asset name, and null entries in the list are skipped. The first
            // match wins, and an unknown name gives null.
            return Clips.Find(c => c != null && c.name == soundName);
        }
    }
}
