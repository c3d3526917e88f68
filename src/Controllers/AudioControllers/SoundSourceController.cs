/*
 * Wraps one AudioSource as a reusable voice. PlaySound claims it, marks it busy and starts the
 * clip, optionally fading in from silence; Update frees it again once the clip has stopped
 * playing. FadeSound and SetSoundVolume both cancel the stored fade coroutine before they touch
 * the volume, so an earlier fade does not overwrite their result.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.AudioControllers
{
    public class SoundSourceController : MonoBehaviour
    {
        /// <summary>
        /// Set by PlaySound and cleared by Update when playback ends, so a looped clip keeps the
        /// source busy until it is stopped.
        /// </summary>
        public bool IsBusy;
        public string SoundName;

        private AudioSource _audioSource;
        private Coroutine _fadeCoroutine;

        private void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
            IsBusy = false;
        }

        public void PlaySound(AudioClip audioClip, string soundName, float volume = 1, bool looped = false, float fadeIn = 0)
        {
            IsBusy = true;
            SoundName = soundName;
            _audioSource.clip = audioClip;
            _audioSource.loop = looped;
            if (fadeIn > 0)
            {
                _audioSource.volume = 0;
                if (_audioSource == null || !_audioSource.isActiveAndEnabled || gameObject == null)
                    return;

                _fadeCoroutine = StartCoroutine(FadeSound(fadeIn, 0, volume));
            }
            else
            {
                _audioSource.volume = volume;
            }

            _audioSource.Play();
        }

        public void SetSoundVolume(float endVolume)
        {
            if (_fadeCoroutine != null)
                StopCoroutine(_fadeCoroutine);

            if (_audioSource == null || !_audioSource.isActiveAndEnabled || gameObject == null)
                return;

            _audioSource.volume = endVolume;
        }

        /// <summary>
        /// Fades from the current volume; a fadeTime of 0 leaves the volume unchanged and only
        /// stops the clip if asked.
        /// </summary>
        public void FadeSound(float fadeTime, float endVolume, bool stopSound = false)
        {
            if (_fadeCoroutine != null)
                StopCoroutine(_fadeCoroutine);

            if (_audioSource == null || !_audioSource.isActiveAndEnabled || gameObject == null)
                return;

            _fadeCoroutine = StartCoroutine(FadeSound(fadeTime, _audioSource.volume, endVolume, stopSound));
        }

        /// <summary>
        /// Each step advances the elapsed time, clamps it to fadeTime, waits for the end of the
        /// frame, then interpolates: fading from 1 to 0 over 2 seconds gives 0.5 after 1 second.
        /// With stopSound set, the clip stops once the target is reached, which lets Update free
        /// the source.
        /// </summary>
        private IEnumerator FadeSound(float fadeTime, float startVolume, float endVolume, bool stopSound = false)
        {
            var currentTime = 0f;
            while (currentTime < fadeTime)
            {
                currentTime += Time.deltaTime;
                if (currentTime > fadeTime)
                    currentTime = fadeTime;

                yield return new WaitForEndOfFrame();
                _audioSource.volume = Mathf.Lerp(startVolume, endVolume, currentTime/fadeTime);
            }

            if (stopSound)
                _audioSource.Stop();
        }

        private void Update()
        {
            if (IsBusy && !_audioSource.isPlaying)
            {
                // Clearing
                SoundName = string.Empty;
                IsBusy = false;
            }
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }
    }
}
